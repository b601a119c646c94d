/*
 * A singleton, created on first use, that only stores one flag. StartCheck sets the flag,
 * StopCheck clears it and IsChecking reports it. Nothing in this class acts on the flag.
 */
namespace EVVONEX.UI
{
    /// <summary>
    /// The black-image check, run while a full-screen UI covers the scene.
    /// </summary>
    public class BlackImgManager
    {
        private static BlackImgManager instance;
        /// <summary>
        /// False until StartCheck is called.
        /// </summary>
        private bool isChecking;

        public static BlackImgManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BlackImgManager();
                }
                return instance;
            }
        }

        public bool IsChecking
        {
            get { return isChecking; }
        }

        public void StartCheck()
        {
            isChecking = true;
        }

        public void StopCheck()
        {
            isChecking = false;
        }
    }
}
