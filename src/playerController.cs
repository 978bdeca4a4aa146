/*
 * Controls the player character: horizontal movement, jumping, facing, animator parameters, lever
 * zones and pickups. Every Update runs walk, pulo and alavancas in that order, using the shared
 * gameController for lever zones, score, sounds and end flags. Reaching the ativaFinal trigger
 * after the score unlocks the end freezes normal control and hands movement to
 * gameController.moverPlayerFinal. Contact with a moving platform parents the player to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class playerController : MonoBehaviour
{
    [Header("Movimento Player")]
    private Rigidbody2D rbPlayer;
    private Animator playerAnimator;
    private int varIdle;
    public float velocidadeRato;

    [Header("Inverter Player")]
    private bool _isInvertida;

    [Header("Pulo")]
    public Transform groundCheck;
    public Transform player;
    public bool _isGrounded;
    public LayerMask whatIsGround;
    public int forcaPulo;
    public float velocidadeY;

    [Header("Classes")]
    private gameController _GameController;

    /// <summary>
    /// Cleared by the ativaFinal trigger; while false, walk ignores input and Update hands movement
    /// to gameController.
    /// </summary>
    private bool verificaPraAndar;
    public bool desabilitaMovimento;

    [Header("Cor Player")]
    public SpriteRenderer playerSR;

    public GameObject warning1;
    public GameObject warning2;

    [Header("Stop Courrotine")]
    public bool corrotinaParou;

    public bool fimGame;


    public int timeRun = 10;



    // Start is called before the first frame update
    void Start()
    {
        verificaPraAndar = true;
        fimGame = false;
        rbPlayer = GetComponent<Rigidbody2D>();
        playerAnimator = GetComponent<Animator>();
        playerSR = GetComponent<SpriteRenderer>();
        _GameController = FindObjectOfType(typeof(gameController)) as gameController;
        desabilitaMovimento = true;
        corrotinaParou = false;
    }

    // Update is called once per frame
    void Update()
    {
        walk();
        pulo();
        alavancas();

        if(verificaPraAndar != true){
            _GameController.moverPlayerFinal();
        }

        velocidadeY = rbPlayer.velocity.y;
        
    }

    /// <summary>
    /// Once fimGame is set, varIdle is forced to 1 and grounded kept true; grounded reaches the
    /// animator only while normal movement is on.
    /// </summary>
    void LateUpdate(){
        if(fimGame != true){
            playerAnimator.SetInteger("varIdle", varIdle);
        }else{
            playerAnimator.SetInteger("varIdle", 1);
            _isGrounded = true;
        }
        
        if(verificaPraAndar == true){
            playerAnimator.SetBool("grounded", _isGrounded);
        }
        playerAnimator.SetFloat("velocidadeY", velocidadeY);   
    }

    void FixedUpdate(){
        // Only a collider on a whatIsGround layer within 0.02 units counts as ground.
        _isGrounded = Physics2D.OverlapCircle(groundCheck.position, .02f, whatIsGround);
    }

    void ativaFim(){
        
    }

    void alavancas(){
        // Each zone is the open x interval between two gameController markers; the called method
        // itself waits for Fire1.
        if(rbPlayer.transform.position.x > _GameController.posA.transform.position.x && rbPlayer.transform.position.x < _GameController.posB.transform.position.x){
            _GameController.mudaAlavancaPrimeira();
        }

        if(rbPlayer.transform.position.x > _GameController.posC.transform.position.x && rbPlayer.transform.position.x < _GameController.posD.transform.position.x){
            _GameController.mudaAlavancaSegunda();
        }

        if(rbPlayer.transform.position.x > _GameController.posE.transform.position.x && rbPlayer.transform.position.x < _GameController.posF.transform.position.x){
            _GameController.abrirTeto();
        }
    }

    void walk(){
        float horizontal = Input.GetAxisRaw("Horizontal");
      
        // verificaPraAndar is cleared by the end trigger and desabilitaMovimento by the timeout;
        // either stops input.
        if(verificaPraAndar == true && desabilitaMovimento == true){


            // GetAxisRaw yields -1, 0 or 1, so with velocidadeRato 5 the x speed is ±5, or ±6
            // while Shift is held.
            if(Input.GetButton("Shift")){
                rbPlayer.velocity = new Vector2(horizontal * velocidadeRato * 1.2f, rbPlayer.velocity.y);
            }else{
                rbPlayer.velocity = new Vector2(horizontal * velocidadeRato, rbPlayer.velocity.y);
            }
            
            if(horizontal != 0){
                varIdle = 1;
            }else{
               varIdle = 0;
            }

            // Flips only when input opposes the current facing, so holding one direction flips
            // once.
            if(_isInvertida == false && horizontal < 0){
                inverterPersonagem();
            }else if(_isInvertida == true && horizontal > 0){
                inverterPersonagem();
            }
    
        }
        // The speed doubles when Fire3 is pressed and goes back when it is released.
        if(Input.GetButtonDown("Fire3")){
                    velocidadeRato = velocidadeRato * 2;
                }
        if(Input.GetButtonUp("Fire3")){
                    velocidadeRato = velocidadeRato / 2;
                }
    }

    void inverterPersonagem(){
        _isInvertida =  !_isInvertida;
        Vector3 escala = transform.localScale;
        escala.x *= -1;
        transform.localScale = escala;
    }

    void pulo(){
         // The force is applied once on the press frame, and only if FixedUpdate found ground
         // under groundCheck.
         if(Input.GetButtonDown("Jump") && _isGrounded == true){
            _GameController.playOneShot(_GameController.fxPulo);
            rbPlayer.AddForce(new Vector2(0,forcaPulo));
        }   
    }
    //trueTrigger
    void OnTriggerEnter2D(Collider2D col){
        switch (col.gameObject.tag){
            case "queijo":
                _GameController.pontuar(1);
                Destroy(col.gameObject);
                _GameController.playOneShot(_GameController.fxPontosQueijo);
            break;
            // Ignored until the score reaches 100; then the player is held with zero velocity and
            // gravity, the success panel shows and corrotinaParou stops the countdown.
            case "ativaFinal":
            if(_GameController.finalFaseIniciar == true){
                _GameController.gatoInstanciar = false;
                verificaPraAndar = false;
                fimGame = true;
                rbPlayer.velocity = new Vector2(0,0);
                varIdle = 0;
                rbPlayer.gravityScale = 0;
                _GameController.painelSucesso.SetActive(true);
                _GameController.painelSuce = true;
                corrotinaParou = true;
            }
            break;
            // Shrinking happens only if finalFaseIniciar is already set.
            case "diminuirPlayer":
                _GameController.diminuirPlayer();
            break;
        }
    }

     /// <summary>
     /// After four seconds moves the success panel by a single frame's step, not all the way.
     /// </summary>
     IEnumerator esperaFinalJogo(){
         yield return new WaitForSeconds(4f);
         _GameController.painelSucesso.transform.position = Vector3.MoveTowards(_GameController.painelSucesso.transform.position, _GameController.posDestinoPainel.transform.position, _GameController.velocidadePainelDescida * Time.deltaTime);
        }


    //truePhysics
    void OnCollisionEnter2D(Collision2D col){
        switch (col.gameObject.tag){
            // Cheese counts whether it is a trigger or a solid collider.
            case "queijo":
                _GameController.pontuar(1);
                Destroy(col.gameObject);
                _GameController.playOneShot(_GameController.fxPontosQueijo);
            break;

            case "queijoGGCair":
                _GameController.queijoG.SetActive(true);
                Destroy(col.gameObject);
                _GameController.playOneShot(_GameController.fxPontosQueijo);
            break;
            // Parenting makes the player follow the platform's motion; OnCollisionExit2D undoes
            // it.
            case "plataformaMovel":
                transform.SetParent(col.transform);
            break;
            case "alert":
                warning1.SetActive(true);
            break;
            case "alert1":
                warning2.SetActive(true);
            break;
        }
    }

    void OnCollisionExit2D(Collision2D col){
        switch (col.gameObject.tag){
            case "plataformaMovel":
                transform.SetParent(null);
            break;
        }
    }
}
