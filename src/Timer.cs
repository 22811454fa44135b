using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's clock: counts down on scaled time, so it stops while time is stopped, and fails
/// the level at 0.
/// </summary>
public class Timer : MonoBehaviour
{
    public float RemainingTime;
    public Text timeText;
    bool isTimeUp;

    void Update()
    {
        if (isTimeUp)
        {
            return;
        }
        RemainingTime -= Time.deltaTime;
        if (RemainingTime <= 0)
        {
            RemainingTime = 0;
            isTimeUp = true;
            game_Manager.instance.LevelFailed();
        }
        timeText.text = ((int)RemainingTime).ToString();
    }
}
