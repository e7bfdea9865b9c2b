using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SoulEngine
{
    public class JoystickData
    {
        public float x;
        public float y;
        /// <summary>0 to 1: how far the finger is from the centre, against radius.</summary>
        public float power;
        /// <summary>The drag direction in degrees counter-clockwise from screen right, 0 to 360.</summary>
        public float angle360;
    }

    /// <summary>
    /// The on-screen stick. While a finger holds it, OnTouchMove gets the stick's data every frame.
    /// </summary>
    public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public static Action<JoystickData> OnTouchMove;
        public static Action OnTouchUp;

        public float radius = 100;
        private JoystickData data = new JoystickData();
        private bool isTouching;

        public void OnPointerDown(PointerEventData eventData)
        {
            isTouching = true;
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 offset = eventData.position - (Vector2)transform.position;
            data.power = Mathf.Clamp01(offset.magnitude / radius);
            offset = offset.normalized;
            data.x = offset.x;
            data.y = offset.y;
            float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
            data.angle360 = angle < 0 ? angle + 360 : angle;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isTouching = false;
            if (OnTouchUp != null)
            {
                OnTouchUp();
            }
        }

        void Update()
        {
            if (isTouching && OnTouchMove != null)
            {
                OnTouchMove(data);
            }
        }
    }
}
