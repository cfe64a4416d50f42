/*
 * Runs the request posted by the modeless dialog when Revit calls Execute through the external
 * event, passing the UIApplication that Revit supplies to the matching App_Interface handler.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Linq;


namespace BCF_Manager
{
    public class RequestHandler : IExternalEventHandler
    {
        public Request Request
        {
            get { return m_request; }
        }

        #region IExternalEventHandler implementation


        public string GetName()
        {
            return "Sample";
        }

        public void Execute(UIApplication uiapp)
        {
            // Take reads the pending request and resets it to None in one atomic step, so each
            // request runs once. If Make was called twice before this, only the later request is
            // seen.
            switch (Request.Take())
            {
                case RequestId.None:
                    {
                        return;  // no request at this time -> we can leave immediately
                    }
                case RequestId.ZoomTo:
                    {
                        App_Interface.Handle_ZoomTo3D(uiapp);
                        return;  
                    }
                case RequestId.SetBoundingBox:
                    {
                        App_Interface.Handle_SetBoundingBox(uiapp, false);
                        return;
                    }
                case RequestId.SetBoundingBox_KeepView:
                    {
                        App_Interface.Handle_SetBoundingBox(uiapp, true);
                        return;
                    }
            }

            return;
        }
        #endregion
        private Request m_request = new Request();

    }
}
