/*
 * Drives the local user's ball from joystick input and keeps the follow camera and shadow range
 * matched to its size. Awake runs the shared ball setup, marks the object as the player and
 * assigns its handlers to the static joystick callbacks.
 */
using UnityEngine;
using DG.Tweening;

using SoulEngine;

public class Player : BaseBall
{
    public BaseBall ball;
    public FollowCamera followCamera;

    void Awake()
    {
        base.Awake();
        Level = 1;
        gameObject.tag = "Player";
        gameObject.layer = 10;
        gameObject.name = "Player";
        ball = GetComponent<BaseBall>();
        ball.SetScaleAndPositionY(1f);
        ball.spin.Set(Vector3.right, 0f);

        MoveSpeed = GlobalData.MoveSpeed;
        Joystick.OnTouchMove = OnTouchMove;
        Joystick.OnTouchUp = OnTouchUp;
    }

    void OnTouchMove (JoystickData data)
    {
        if (GlobalData.GameStart && !ball.isDead)
        {
            // Movement scales with stick direction, power and frame time and is applied in the
            // ball's local space.
            float x = data.x * MoveSpeed * Time.deltaTime * data.power;
            float y = data.y * MoveSpeed * Time.deltaTime * data.power;
            transform.Translate(new Vector3(x, 0, y));
            // The joystick's 0 to 360 angle is reversed and offset by 90 degrees to give the ball
            // child's yaw.
            ball.trBall.localEulerAngles = new Vector3(0, -data.angle360 + 90, 0);

            // Larger balls move and spin slower: speed 17 and spin 8 up to scale 3, stepping down
            // to 10 and 2 above scale 20.
            if (ball.scale > 3 && ball.scale <= 6)
            {
                ball.MoveSpeed = 15f;
                ball.spin.Set(Vector3.right, 6f);
            }
            else if(ball.scale > 6 && ball.scale <= 9)
            {
                ball.MoveSpeed = 14f;
                ball.spin.Set(Vector3.right, 5f);
            }
            else if(ball.scale > 9 && ball.scale <= 12)
            {
                ball.MoveSpeed = 13f;
                ball.spin.Set(Vector3.right, 4f);
            }
            else if(ball.scale > 12 && ball.scale <= 20)
            {
                ball.MoveSpeed = 12f;
                ball.spin.Set(Vector3.right, 3f);
            }
            else if(ball.scale > 20)
            {
                ball.MoveSpeed = 10f;
                ball.spin.Set(Vector3.right, 2f);
            }
            else
            {
                ball.MoveSpeed = 17f;
                ball.spin.Set(Vector3.right, 8f);
            }
        }
    }
    
    void OnTouchUp()
    {
        ball.spin.Set(Vector3.right, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        followCamera.ChangeScale(ball.scale);
        followCamera.SetPosition(transform);
        if(!GlobalData.GameStart)
            ball.spin.Set(Vector3.right, 0f);

        // Shadow distance widens with size; e.g. scale 5 gives 130.
        QualitySettings.shadowDistance = 100 + ball.scale * 6;
    }
}
