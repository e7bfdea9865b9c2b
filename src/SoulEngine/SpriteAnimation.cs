using System;
using UnityEngine;
using UnityEngine.UI;

namespace SoulEngine
{
    /// <summary>
    /// Shows the sprites under ResPath one after another on image: the first after DelayTime, each next
    /// one JiangeTime later, then calls FinshCallBack.
    /// </summary>
    public class SpriteAnimation
    {
        public LoadType loadType = LoadType.Resources;
        public string ResPath;
        public UnityEngine.Object[] _objs;
        public float DelayTime;
        public float JiangeTime;
        public Image image;
        public Action FinshCallBack;
        /// <summary>Seconds since Play when the current frame was shown.</summary>
        public float CurTime;
        /// <summary>How many frames have been shown.</summary>
        public int count;

        public void Set(string name, float delayTime, float jiangeTime, Action fishDele)
        {
            ResPath = name;
            DelayTime = delayTime;
            JiangeTime = jiangeTime;
            FinshCallBack = fishDele;
            _objs = Resources.LoadAll<Sprite>(name);
        }

        public void Play()
        {
            count = 0;
            CurTime = DelayTime;
            TimerManager.Invoke(ResPath, DelayTime, NextFrame);
        }

        void NextFrame()
        {
            if (count < _objs.Length)
            {
                image.sprite = _objs[count] as Sprite;
                count++;
                TimerManager.Invoke(ResPath, JiangeTime, NextFrame);
                CurTime += JiangeTime;
            }
            else if (FinshCallBack != null)
            {
                FinshCallBack();
            }
        }
    }
}
