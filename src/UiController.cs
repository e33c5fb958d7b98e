/*
 * Button handlers that forward to the persistent GameManager instance.
 */
using UnityEngine;

public class UiController : MonoBehaviour
{
    public void ResetMosaic()
    {
        GameManager.gm.ResetMesh();
    }

    public void NextMosaic()
    {
        GameManager.gm.NextMosaic();
    }
}
