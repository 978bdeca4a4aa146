/*
 * Moves plataformaMovel back and forth between PointA and PointB at 1.5 units per second, starting
 * at PointA.
 */
using UnityEngine;

public class moverPlataformas : MonoBehaviour
{

    public Transform plataformaMovel;
    private Vector3 destino;
    public Transform PointA;
    public Transform PointB;
    private float velocidade = 1.5f;
    

    // Start is called before the first frame update
    void Start()
    {
        plataformaMovel.position = PointA.position;
        destino = PointB.position;
    }

    // Update is called once per frame
    void Update()
    {
        plataformaMovel.position = Vector3.MoveTowards(plataformaMovel.position, destino, velocidade * Time.deltaTime);
        // MoveTowards lands exactly on the target, so this test detects arrival and swaps destino
        // to the other point.
        if(plataformaMovel.position == destino){
            if(destino == PointB.position){
                destino = PointA.position;
            }else if(destino == PointA.position){
                destino = PointB.position;
            }
            
        }
    }
}
