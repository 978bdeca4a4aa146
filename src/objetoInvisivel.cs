using UnityEngine;

public class objetoInvisivel : MonoBehaviour
{

    private gameController _GameController;
    // Start is called before the first frame update
    void Start()
    {
        _GameController = FindObjectOfType(typeof(gameController)) as gameController;
        
    }

    /// <summary>
    /// When the object leaves every camera view it removes itself and asks for the next cat;
    /// gatoSpawnar does nothing once spawning is disabled.
    /// </summary>
    void OnBecameInvisible(){
        Destroy(gameObject);
        _GameController.gatoSpawnar();
    }
}
