// Stand-in for DOTween's path component (DG.Tweening.DOTweenPath): moves its transform along waypoints.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public bool isSpeedBased;
        public float duration = 1;
        /// <summary>
        /// easeType, loopType and lookAhead are never read in this stub, so playback is always
        /// linear and restarting; DOTween's path tween applies all three.
        /// </summary>
        public Ease easeType = Ease.Linear;
        public int loops = 1;
        public LoopType loopType;
        public OrientType orientType;
        public float lookAhead;
        Tween tween;

        /// <summary>Builds the path from the current position through wps on the first call, then plays.</summary>
        public void DOPlay()
        {
            if (tween == null)
            {
                if (wps.Count == 0)
                {
                    return;
                }
                var pts = new List<Vector3> { transform.position };
                pts.AddRange(wps);
                float len = 0;
                for (int i = 1; i < pts.Count; i++)
                {
                    len += Vector3.Distance(pts[i - 1], pts[i]);
                }
                float time = !isSpeedBased ? duration : duration > 0 ? len / duration : 0;
                tween = new Tweener(transform, time, f => Place(pts, f * len));
                tween.loops = loops;
            }
            tween.playing = true;
        }

        public void DOPause()
        {
            if (tween != null)
            {
                tween.playing = false;
            }
        }

        // Puts the transform at distance d along the polyline.
        void Place(List<Vector3> pts, float d)
        {
            for (int i = 1; i < pts.Count; i++)
            {
                Vector3 a = pts[i - 1], b = pts[i];
                float s = Vector3.Distance(a, b);
                if (s > 0 && d <= s || i == pts.Count - 1)
                {
                    transform.position = s > 0 ? Vector3.Lerp(a, b, d / s) : b;
                    if (orientType == OrientType.ToPath && s > 0)
                    {
                        transform.rotation = Quaternion.LookRotation(b - a);
                    }
                    return;
                }
                d -= s;
            }
        }
    }
}
