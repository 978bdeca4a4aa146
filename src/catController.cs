using UnityEngine;

public class catController : MonoBehaviour
{
    private Rigidbody2D rbCat;
    private SpriteRenderer spriteRenderer;
    public bool colidiRato;
    private Animator playerAnimator;

    private gameController _GameController;

    [Header("Inverter Gato")]
    private bool _isInvertida;

    public bool corrotinaTempo;

    // Start is called before the first frame update
    void Start()
    {
        rbCat = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        playerAnimator = GetComponent<Animator>();
        // Assumes exactly one gameController in the scene; if none is found, the later accesses to
        // it fail.
        _GameController = FindObjectOfType(typeof(gameController)) as gameController;
        colidiRato = false;
        corrotinaTempo = false;


        // Side 2 is the right spawn point, so the sprite is flipped to face left, the direction it
        // will run.
        if(_GameController.localInstanciar == 2){
            inverterGato();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each cat keeps the direction of the side it was spawned on, recorded by inverterGato in
        // Start, so a newer spawn does not redirect cats already alive.
        if(_isInvertida == false){
            rbCat.velocity = new Vector2(5, rbCat.velocity.y);
        }else if(_isInvertida == true){
            rbCat.velocity = new Vector2(-5, rbCat.velocity.y);
        }
    }

    void LateUpdate(){
         playerAnimator.SetBool("colidiRato",colidiRato);
    }

    void inverterGato(){
        _isInvertida = !_isInvertida;
        Vector3 escala = transform.localScale;
        escala.x *= -1;
        transform.localScale = escala;
    }

    /// <summary>
    /// The order matters: stop the clock, show and lower the cat panel, block further spawns and
    /// play the sound before the mouse object is destroyed.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col){
        switch (col.gameObject.tag){
            case "player":
                colidiRato = true;
                _GameController.corrotinaTempoCat = true;
                _GameController.painelGOGato.SetActive(true);
                _GameController.ratoMorto = true;
                _GameController.painelGato = true;
                _GameController.gatoInstanciar = false;
                _GameController.playOneShot(_GameController.fxColideRato);
                Destroy(col.gameObject);
            break;
        }
    }
}
