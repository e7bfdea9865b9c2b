using UnityEngine;

public class Spin : MonoBehaviour
{
    public float Speed = 3.0f;
    private Vector3 Axis = Vector3.left;//  定义三维轴

    void Start()
    {
        
    }

    public void Set(Vector3 axis, float speed)
    {
        this.Axis = axis;
        this.Speed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per frame, since Rotate gets no deltaTime factor.
        this.transform.Rotate(this.Axis * Speed); //  每帧我们都会调用 Rotate，让其旋转起来，Speed 是速度
    }
}
