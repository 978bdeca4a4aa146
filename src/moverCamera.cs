/*
 * Keeps the camera's x on the player's x within two limit transforms, until the player has been
 * caught by a cat. Once the camera reaches a limit it stays there until the player moves back
 * inside that limit.
 */
using UnityEngine;

public class moverCamera : MonoBehaviour
{
    [Header("Config. Camera")]
    public Camera camera;
    public float velocidadeLateralCamera;
    private playerController _PlayerController;
    private catController _CatController;
    private gameController _GameController;

    [Header("Limite Lateral Camera")]
    public Transform posFinalCamera;
    public Transform limiteCamEsquerda;
    public Transform limiteCamDireita;


    // Start is called before the first frame update
    void Start()
    {
        _PlayerController = FindObjectOfType(typeof(playerController)) as playerController;
        _CatController = FindObjectOfType(typeof(catController)) as catController;
        _GameController = FindObjectOfType(typeof(gameController)) as gameController;
    }

    // Update is called once per frame
    void Update()
    {
        if(_GameController.ratoMorto != true){
            controlePosicaoCamera();
        }
    }

    void controlePosicaoCamera(){
        // Example: with the left limit at x=0 and the camera at -0.2, the camera holds while the
        // player is at -1 and jumps to 0.5 when the player reaches 0.5.
        if((camera.transform.position.x > limiteCamEsquerda.position.x) && (camera.transform.position.x < limiteCamDireita.position.x)){
            moverCameraLat();

        }else if(camera.transform.position.x <= limiteCamEsquerda.position.x && _PlayerController.transform.position.x > limiteCamEsquerda.position.x){
            moverCameraLat();

        }else if(camera.transform.position.x >= limiteCamDireita.position.x && _PlayerController.transform.position.x < limiteCamDireita.position.x){
            moverCameraLat();
        }
    }

    void moverCameraLat(){
            // Y is kept and z is fixed at -10.
            camera.transform.position = new Vector3(_PlayerController.transform.position.x, camera.transform.position.y, -10);
    }
}
