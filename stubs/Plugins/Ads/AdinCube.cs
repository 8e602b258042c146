// Stand-in for the AdinCube ads plug-in (banner and rewarded video). No ad is ever filled:
// Rewarded.IsReady() stays false unless a test's own call (Rewarded.SetReadyForTest) says otherwise.
namespace AdinCube
{
    public abstract class AdinCubeRewardedEventListener
    {
        public virtual void OnAdCompleted() { }
    }

    public static class Rewarded
    {
        static bool ready;
        static AdinCubeRewardedEventListener listener;
        static bool showing;

        public static void SetEventListener(AdinCubeRewardedEventListener l) { listener = l; }
        public static void Fetch() { }
        public static bool IsReady() { return ready && !showing; }
        public static void Show() { if (IsReady()) showing = true; }

        // Test-only: an ad is filled (or not) from now on.
        public static void SetReadyForTest(bool isReady) { ready = isReady; }

        // Test-only: the showing video is watched to its end and closed.
        public static void CompleteForTest()
        {
            if (!showing) return;
            showing = false;
            if (listener != null) listener.OnAdCompleted();
        }
    }

    public static class Banner
    {
        public enum Position { Top, Bottom }
        public static bool Shown { get; private set; }
        public static void Show(Position position) { Shown = true; }
        public static void Hide() { Shown = false; }
    }
}
