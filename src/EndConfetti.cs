/*
 * Places two confetti emitters at the top screen corners, then starts or stops every child
 * particle system together when a level ends or the next one begins.
 */
using UnityEngine;

public class EndConfetti : MonoBehaviour
{
    ParticleSystem[] confetti;
    public float confettiHeight;

    // Start is called before the first frame update
    void Start()
    {
        confetti = transform.GetComponentsInChildren<ParticleSystem>();
        RaycastHit hit1;
        // Each ray comes from a top screen corner and is cast up to 100 units against layer 9
        // only.
        Physics.Raycast(Camera.main.ScreenPointToRay(new Vector2(0, Screen.height)), out hit1, 100f, 1 << 9);
        RaycastHit hit2;
        Physics.Raycast(Camera.main.ScreenPointToRay(new Vector2(Screen.width, Screen.height)), out hit2, 100f, 1 << 9);
        confetti[0].transform.parent.position = new Vector3(hit1.point.x , confettiHeight, hit1.point.z);
        confetti[1].transform.parent.position = new Vector3(hit2.point.x , confettiHeight, hit2.point.z);

    }

    public void ActivateConfetti()
    {
        foreach (ParticleSystem conf in confetti)
        {
            // Clear drops old particles, so each activation starts from empty.
            conf.Clear();
            conf.Play();
        }
    }

    public void StopConfetti()
    {
        foreach (ParticleSystem conf in confetti)
        {
            conf.Stop();
        }
    }
}
