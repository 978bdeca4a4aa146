using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class caixoteInvisivel : MonoBehaviour
{
    public GameObject caixote;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only objects tagged "player" start the timer; any other tag does nothing.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col){
        switch (col.gameObject.tag){
            case "player":
                StartCoroutine("controleInvisibilidade");
            break;
        }
    }

    /// <summary>
    /// Hides the crate one second after the touch, giving the player a moment on it before it
    /// vanishes.
    /// </summary>
    IEnumerator controleInvisibilidade(){
        yield return new WaitForSeconds(1);
        caixote.SetActive(false);
    }
}
