/*
 * Counts nested Suspend calls; each Resume undoes one, never going below zero, and returns true
 * once the count is back at zero.
 */
namespace BCF_Manager;

public class SuspendCounter {

        private uint mSuspendCount;
        public bool IsSuspended => mSuspendCount > 0;
        
        public void Suspend() { 
            mSuspendCount++;
        }

        public bool Resume() {
            if ( mSuspendCount > 0 ) {
                mSuspendCount--;
            }

            return mSuspendCount == 0;
        }
}
