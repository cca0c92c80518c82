// Stand-in for ACTk's TimeCheatingDetector (Code Stage Anti-Cheat Toolkit, not rebuilt): never checking, always reports no cheating.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public class TimeCheatingDetector
    {
        private static TimeCheatingDetector s_instance;

        public static TimeCheatingDetector Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new TimeCheatingDetector();
                }
                return s_instance;
            }
        }

        public bool IsCheckingForCheat
        {
            get { return false; }
        }

        public void ForceCheck(Action<bool> onCheckCompleted, Action onError)
        {
            onCheckCompleted(false);
        }
    }
}
