// Working replacement for the EleckTek pause asset: while activatePause is set, the behaviours of the
// listed objects are switched off, and switched back on when it is cleared.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EleckTek
{
    public static class PauseTypes
    {
        [Serializable]
        public class GameObjectAttributes
        {
            public enum PausingAffects
            {
                CANVAS_OBJECT
            }

            public GameObject gameObject;
            public PausingAffects affects;
        }
    }

    public class PauseController : MonoBehaviour
    {
        public bool activatePause;
        public List<PauseTypes.GameObjectAttributes> gameObjectAttributes = new List<PauseTypes.GameObjectAttributes>();

        readonly List<Behaviour> mPaused = new List<Behaviour>();

        bool mApplied;

        void LateUpdate()
        {
            if (activatePause == mApplied)
                return;
            mApplied = activatePause;
            if (activatePause)
            {
                foreach (var item in gameObjectAttributes.Where(x => x.gameObject))
                {
                    foreach (var b in item.gameObject.GetComponentsInChildren<Behaviour>(true).Where(b => b.enabled))
                    {
                        b.enabled = false;
                        mPaused.Add(b);
                    }
                }
            }
            else
            {
                foreach (var b in mPaused.Where(b => b))
                    b.enabled = true;
                mPaused.Clear();
            }
        }
    }
}
