using System.Threading;

namespace BCF_Manager
{
    /// <summary>
    /// Represents the way to post a request to Revit from the modeless dialog
    /// </summary>
    public class Request
    {
        /// <summary>
        /// Take the request
        /// </summary>
        /// <returns>The request made</returns>
        public RequestId Take()
        {
            // Reads the pending request and resets it to None in one atomic step, so each request
            // runs at most once. A second Make before Take replaces the first.
            return (RequestId)Interlocked.Exchange(ref m_request, (int)RequestId.None);
        }

        /// <summary>
        /// Make a request to Revit
        /// </summary>
        /// <param name="request">The request to be made</param>
        public void Make(RequestId request)
        {
            Interlocked.Exchange(ref m_request, (int)request);
        }

        /// <summary>
        /// Kept as int because Interlocked.Exchange works on int, not on an enum.
        /// </summary>
        private int m_request = (int)RequestId.None;
    }

}
