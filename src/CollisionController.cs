/*
 * Turns a ball's collisions into game actions while the game is running: touching a small enough
 * building scores it, and touching a smaller ball kills that ball.
 */
using UnityEngine;
using SoulEngine;

public class CollisionController : MonoBehaviour
{
    private BaseBall ball;

    public void Set(BaseBall arg)
    {
        ball = arg;
    }

    void OnCollisionEnter(Collision col)
    {
        if (!GlobalData.GameStart)
            return;

        if (col.gameObject.tag == "Building")
        {
            Building buildingScript = col.gameObject.GetComponent<Building>();
            // A building is absorbed only if twice the ball's scale reaches its size; a CarAI on
            // it is killed whatever its size.
            if(ball.scale * 2 >= buildingScript.size)
            {
                string code = col.gameObject.name.Substring(0, 4);
                ball.AddScore(buildingScript, int.Parse(ConfigMgr.ScoreConfig[code][3]));
            }

            CarAI carScript = col.gameObject.GetComponent<CarAI>();
            if (carScript != null)
            {
                carScript.Kill();
            }
        }
        if (col.gameObject.tag == "Player")
        {
            BaseBall player = col.gameObject.GetComponent<BaseBall>();
            // Equal scales do nothing; the larger ball's own handler makes the kill.
            if (ball.scale > player.scale)
            {
                ball.Kill(player);
            }
        }
    }
}
