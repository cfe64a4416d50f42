/*
 * Helpers for issue comments and their snapshot images. Adding a comment checks permission and
 * trims the text first. Each image path ends in the byte-array overload, which writes the image
 * onto a viewpoint's snapshot. Editing a snapshot exports it to a temporary PNG, opens it in an
 * external editor, waits for the editor to exit, and returns the re-encoded file only if it was
 * saved. Most failures are reported through Globals.HandleException and become a false or null
 * result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using PRIVIVEX;

namespace BCF_Manager
{
    // Collection of external helper custom operations for managing
    // comments.
    static class ManageComment
    {
        // Creates and add a new comment relative to the specified issue
        public static bool AddCommentToIssue(BC_Issue issue, string comment)
        {
            // Permission is checked before any text handling, so a disallowed issue returns false
            // without touching the comment.
            if (!issue.IsOperationAllowed(BC_Operation.operationIssueCreateComment))
            {
                return false;
            }

            // Whitespace-only text is rejected; the stored comment is the trimmed text.
            string trimmedComment = comment.Trim();
            if (trimmedComment.Length == 0)
            {
                return false;
            }

            try
            {
                issue.CreateComment().SetText(trimmedComment);

                return true;
            }
            catch (Exception e)
            {
                Globals.HandleException(e);
            }

            return false;
        }

        // Creates and add a new comment relative to each one of the
        // specified issue
        public static bool AddCommentToIssues(IEnumerable<BC_Issue> issues, string comment)
        {
            // Rejecting empty text here means no issue is visited at all; each issue still repeats
            // its own trim and permission check.
            if (0 == comment.Trim().Length)
            {
                return false;
            }

            bool success = false;
            try
            {
                foreach (var issue in issues)
                {
                    // The result is true if at least one issue accepted the comment; an exception
                    // stops the loop but keeps earlier additions and the result so far.
                    success |= AddCommentToIssue(issue, comment);
                }
            }
            catch (Exception exception)
            {
                Globals.HandleException(exception);
            }

            return success;
        }

        // Update commment snapshot with input image
        public static bool ReplaceCommentSnapshotImage(BC_Comment comment, string imageFileName, bool handleException = true)
        {
            var bytes = ReadImageFromFile(imageFileName, handleException);
            if (null == bytes)
            {
                return false;
            }

            // handleException is not forwarded here, so the byte overload runs with its default of
            // true.
            return ReplaceCommentSnapshotImage(comment, bytes);
        }

        // Update commment snapshot with input image
        public static bool ReplaceCommentSnapshotImage(BC_Comment comment, Image image, bool handleException = true)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // The image is PNG-encoded in memory and passed on as bytes; encoding errors
                    // are always reported, whatever handleException says.
                    image.Save(stream, ImageFormat.Png);
                    ReplaceCommentSnapshotImage(comment, stream.ToArray(), handleException);
                }
                return true;
            }
            catch (Exception exception)
            {
                Globals.HandleException(exception);
            }

            return false;
        }

        // Update commment snapshot with input image
        public static bool ReplaceCommentSnapshotImage(BC_Comment comment, byte[] imageData, bool handleException = true)
        {
            // An empty array returns false at once; a null array passes this check, fails at the
            // Length read inside the try, and also returns false.
            if (imageData != null && imageData.Length == 0)
            {
                return false;
            }

            try
            {
                BC_ViewPoint viewPoint = null;

                // Without a viewpoint, one is created with sorted components; otherwise the
                // existing one is duplicated. The image goes onto the snapshot of whichever
                // viewpoint these calls return.
                if (!comment.HasViewPoint())
                {
                    viewPoint = comment.CreateViewPointWithSortedComponents();
                }
                else
                {
                    viewPoint = comment.CreateDuplicateViewPoint();
                }

                viewPoint.GetSnapShot().SetImage(imageData, (uint)imageData.Length);
                return true;
            }
            catch (Exception exception)
            {
                if (handleException)
                {
                    Globals.HandleException(exception);
                }
            }

            return false;
        }

        // Read raw image data from input file
        public static byte[] ReadImageFromFile(string imageFileName, bool handleException = true)
        {
            // Validation always reports failures and shows the localized read error, whatever
            // handleException says.
            if (!IsValidImage(imageFileName, true, Localization.GetText(Globals.TEXT_ERROR_READING_SNAPSHOT)))
            {
                return null;
            }

            try
            {
                // Recent change, passing the filePath as is 
                // rather than using FileStream class which should not be needed anymore.
                return File.ReadAllBytes(imageFileName);
            }
            catch (Exception exception)
            {
                Globals.HandleException(exception);
            }

            return null;
        }

        // Check if input file is a valid Image
        public static bool IsValidImage(string imageFileName, bool handleException = true, string exceptionMsg = null)
        {
            // A missing file returns false with no report or message.
            if (!File.Exists(imageFileName))
            {
                return false;
            }

            try
            {
                // Loading proves that the file decodes as an image; disposing at once releases the
                // file lock GDI+ keeps while an Image from FromFile is alive.
                using (Image newImage = Image.FromFile(imageFileName))
                {
                }

                return true;
            }
            catch (Exception exception)
            {
                if (handleException)
                {
                    Globals.HandleException(exception);
                    if (!String.IsNullOrWhiteSpace(exceptionMsg))
                    {
                        MessageBox.Show(exceptionMsg, "JaltaTra BCF Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Extension on BC_Comment: only a comment with a viewpoint can be edited, and any
        /// exception gives false with modifiedImageData null.
        /// </summary>
        public static bool EditCommentSnapshotImage(this BC_Comment comment, out byte[] modifiedImageData)
        {
            modifiedImageData = null;

            try
            {
                if (comment.HasViewPoint())
                {
                    return comment.GetViewPoint().EditViewpointSnapshotImage(out modifiedImageData);
                }
            }
            catch (Exception) { }

            return false;
        }

        public static bool EditViewpointSnapshotImage(this BC_ViewPoint viewPoint, out byte[] modifiedImageData)
        {
            modifiedImageData = null;

            try
            {
                if (!viewPoint.HasSnapShot())
                {
                    return false;
                }

                BC_SnapShot snapShot = viewPoint.GetSnapShot();
                byte[] imageData = null;

                // The full image is preferred and the thumbnail is used only when no image exists;
                // with neither, there is nothing to edit.
                if (snapShot.HasImage())
                {
                    imageData = new byte[snapShot.GetImageSize()];
                    snapShot.GetImage(imageData, (uint)imageData.Length);
                }
                else if (snapShot.HasThumbnail())
                {
                    imageData = new byte[snapShot.GetThumbnailSize()];
                    snapShot.GetThumbnail(imageData, (uint)imageData.Length);
                }

                if (imageData == null)
                {
                    return false;
                }

                Image image = Globals.ByteArrayToImage(imageData);

                // A new GUID per call gives each edit its own file in the temporary snapshot
                // folder, which CreateDirectory makes if it is absent.
                string filepath = Globals.sSnapshotTempPath + Guid.NewGuid().ToString("D") + ".png";
                Directory.CreateDirectory(Globals.sSnapshotTempPath);

                image.Save(filepath, ImageFormat.Png);
                image.Dispose();

                if (!System.IO.File.Exists(filepath))
                {
                    return false;
                }

                // This write time, taken before editing, is the baseline that later decides
                // whether the user saved.
                DateTime lastTimeWrite = System.IO.File.GetLastWriteTimeUtc(filepath);

                System.Diagnostics.Process externalProcess = new System.Diagnostics.Process();
                // Quoting the path keeps spaces intact; the shell "edit" verb picks the registered
                // editor for PNG files.
                externalProcess.StartInfo.FileName = "\"" + filepath + "\"";
                externalProcess.StartInfo.Verb = "edit";

                try
                {
                    externalProcess.Start();
                }
                catch (Exception)
                {
                    externalProcess?.Dispose();
                    externalProcess = null;
                }

                if (externalProcess == null)
                {
                    // On win3.2 there is no default fallback, must use mspaint
                    externalProcess = new System.Diagnostics.Process();
                    externalProcess.StartInfo.FileName = "mspaint";
                    externalProcess.StartInfo.Arguments = "\"" + filepath + "\"";

                    try
                    {
                        externalProcess.Start();
                    }
                    catch (Exception)
                    {
                        externalProcess?.Dispose();
                        externalProcess = null;
                    }
                }

                if (externalProcess != null)
                {
                    // Polls about every 250 ms, blocking the calling thread until the editor
                    // process exits.
                    while (!externalProcess.HasExited)
                    {
                        System.Threading.Thread.Sleep(0);
                        System.Threading.Thread.Sleep(250);
                    }


                    // Only a newer write time counts as an edit; closing without saving leaves
                    // modifiedImageData null and returns false.
                    if (System.IO.File.Exists(filepath) && System.IO.File.GetLastWriteTimeUtc(filepath) > lastTimeWrite)
                    {
                        // Load image from file
                        try
                        {
                            // The file is re-encoded to PNG in memory inside using blocks, so the
                            // temporary file is unlocked afterwards.
                            using (Image nextImage = Image.FromFile(filepath))
                            {
                                using (MemoryStream stream = new MemoryStream())
                                {
                                    nextImage.Save(stream, ImageFormat.Png);
                                    modifiedImageData = stream.ToArray();
                                }
                            };
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception) { }

            return modifiedImageData != null;
        }
    }
}
