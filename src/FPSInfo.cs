/*
 * A MonoBehaviour with fields for counting frames, the last display time and the resulting FPS.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSInfo : MonoBehaviour
{
    public float _updateRateTime = 1;

    //上次FPS显示时间
    private float _lastUpdateShowTime;
    //FPS帧数计数
    private int _frameCount = 0;
    //最终FPS
    private float _finalFPS = 0;

    public int _FPS = 60;
}
