/*
 * Tracks, for each label, which issues of a multi-issue selection use it, and turns that usage
 * into a None, Mixed or All state for check-style display. Each LabelItem fills a fixed array of
 * issue slots through AddUsedBy, which also records the resulting state as the baseline. The
 * SelectAll, SelectNone and SelectMixed methods then change the current state. LabelItems.Changed
 * compares the current states against one issue's usage to build the label indexes to add to or
 * remove from that issue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BCF_Manager
{
    class LabelItems
    {
        public List<LabelItem> items = new List<LabelItem>();

        /// <summary>
        /// Both lists are cleared first and then refilled for this one issue. Labels in the Mixed
        /// state, or with a negative index, are left unchanged. Example: label 3 is not used by
        /// issue 5 and its state is All, so 3 goes into labelsToAdd.
        /// </summary>
        public bool Changed(int issueIndex, ref List<uint> labelsToAdd, ref List<uint> labelsToRemove)
        {
            labelsToAdd.Clear();
            labelsToRemove.Clear();

            for (global::System.Int32 i = 0; i < items.Count; i++)
            {
                LabelItem li = items[i];

                if (li.LabelIndex > -1)
                {
                    if (li.ContainsIssue(issueIndex))
                    {
                        if (li.CurrentState == SelectedState.SelectedNone)
                        {
                            labelsToRemove.Add((global::System.UInt32)li.LabelIndex);
                        }
                    }
                    else
                    {
                        if (li.CurrentState == SelectedState.SelectedAll)
                        {
                            labelsToAdd.Add((global::System.UInt32)li.LabelIndex);
                        }
                    }
                }
            }

            // True when at least one label must be added or removed.
            return (labelsToAdd.Count > 0) || (labelsToRemove.Count > 0);
        }
    }
    
    class LabelItem
    {
        public String Caption;
        public Int32 LabelIndex;
        public bool LabelActive;
        private System.Drawing.Image Icon;
        public SelectedState CurrentState;
        public SelectedState OriginalState;

        /// <summary>
        /// One slot per issue in the selection; -1 marks a free slot, and any other value is an
        /// issue index.
        /// </summary>
        public Int32[] usedBy;

        public LabelItem(string caption, Int32 labelIndex, bool labelActive, Int32 nrOfIssues)
        {
            Caption = caption;
            LabelIndex = labelIndex;
            LabelActive = labelActive;
            // This 1x1 placeholder is replaced by GetImage.
            Icon = new Bitmap(1, 1);

            usedBy = new Int32[nrOfIssues];
            for (Int32 i = 0; i < nrOfIssues; i++)
            {
                usedBy[i] = -1;
            }

            this.UpdateUsage();
        }

        /// <summary>
        /// Writes into the first free slot. If every slot is taken the call changes nothing, and
        /// adding the same issue twice fills two slots. The recomputed state becomes the baseline
        /// that SelectAll and SelectMixed check.
        /// </summary>
        public void AddUsedBy(Int32 issueIndex)
        {            
            for (Int32 nr = 0; nr < usedBy.Length; nr++)
            {
                if (usedBy[nr] < 0)
                {
                    usedBy[nr] = issueIndex;
                    break;
                }
            }

            this.UpdateUsage();
            OriginalState = CurrentState;
        }

        private void UpdateUsage()
        {
            Int32 nrUsed = 0;
            for (Int32 i = 0; i < usedBy.Length; i++)
            {
                if (usedBy[i] > -1)
                {
                    nrUsed++;
                }
            }

            // Example: with 3 slots, 0 used gives None, 3 gives All and 2 gives Mixed. With zero
            // slots the first branch wins, giving None.
            if (nrUsed == 0)
            {
                CurrentState = SelectedState.SelectedNone;
            }
            else if (nrUsed == usedBy.Length)
            {
                CurrentState = SelectedState.SelectedAll;
            }
            else
            {
                CurrentState = SelectedState.SelectedMixed;
            }
        }

        public void SelectAll()
        {
            if (this.LabelIndex > -1)
            {
                // An inactive label that did not start out as All can only reach Mixed, so
                // clicking it can't apply it to every issue.
                if ((LabelActive == false) && (OriginalState != SelectedState.SelectedAll))
                {
                    CurrentState = SelectedState.SelectedMixed;
                }
                else
                {
                    CurrentState = SelectedState.SelectedAll;
                }
            }
        }

        public void SelectNone()
        {
            if (this.LabelIndex > -1)
            {
                CurrentState = SelectedState.SelectedNone;
            }
        }

        public void SelectMixed()
        {
            // Mixed can only be restored, never reached from a uniform baseline.
            if ((this.LabelIndex > -1) && (OriginalState == SelectedState.SelectedMixed))
            {
                CurrentState = SelectedState.SelectedMixed;
            }
        }

        public Image GetImage()
        {
            switch (CurrentState)
            {
                case SelectedState.SelectedNone:
                    // None returns a null image, so no mark is drawn.
                    this.Icon = null;
                    break;
                case SelectedState.SelectedAll:
                    this.Icon = BcfManagerResources.Resources.Icon_Check_Sign;
                    break;
                case SelectedState.SelectedMixed:
                    this.Icon = BcfManagerResources.Resources.Icon_Minus_Sign;
                    break;
            }

            return this.Icon;
        }

        /// <summary>
        /// Linear search of the slots. Passing -1 matches any free slot.
        /// </summary>
        public bool ContainsIssue(Int32 issueIndex)
        {
            bool contains = false;
            for (Int32 i = 0; i < usedBy.Length; i++)
            {
                if (usedBy[i] == issueIndex)
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }
    }
}
