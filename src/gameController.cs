/*
 * Holds the level's shared state: score, countdown, cat spawning, lever-driven scenery, the
 * end-of-level sequence and three result panels. playerController, catController and
 * objetoInvisivel find this object with FindObjectOfType and call its public methods or set its
 * public flags directly. The countdown and cat spawns are string-named coroutines, and Update
 * stops the countdown when the player finishes or a cat catches him. Each panel starts at
 * posInicialPainel and slides toward posDestinoPainel while its flag is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class gameController : MonoBehaviour
{

    [Header("Sistema de Pontuação")]
    public int pontos;

    [Header("Alavanca Primera Base")]
    public Transform posA;
    public Transform posB;
    public Transform alavancaTR1;
    public GameObject baseMover;
    public GameObject setaPrimeiraAla;

    [Header("Alavanca Caixotes")]
    public GameObject caixotesEnable;
    public Transform posC;
    public Transform posD;
    public Transform alavancaTR2;
    public GameObject setaSegungaAla;

    [Header("Abertura Teto")]
    public GameObject baseTeto1;
    public GameObject baseTeto2;
    public GameObject queijosCair;
    public Transform posE;
    public Transform posF;
    public Transform alavancaTR3;
    public GameObject setaCima;

    [Header("Queijo Gigante")]
    public GameObject queijoG;

    [Header("FX Sound")]
    public AudioSource fxSource;
    public AudioClip fxPontosQueijo;
    public AudioClip fxPulo;
    public AudioClip fxCat;
    public AudioClip fxColideRato;


    [Header("Gato Propriedades")]
    public Transform pontoA;
    public Transform pontoB;
    public GameObject gatoSpanw;
    /// <summary>
    /// Set to 1 or 2 before each cat spawns; catController reads it in Start and flips a cat
    /// spawned at pontoB so it walks left.
    /// </summary>
    public int localInstanciar;
    /// <summary>
    /// Gates cat spawning; cleared when time runs out, when a cat catches the player and at the end
    /// of the level.
    /// </summary>
    public bool gatoInstanciar;
    public bool ratoMorto;


    [Header("Tempo Limite")]
    public int timeLimite;
    public Text textoTempo;
    public Text textoScore;

    [Header("Final Fase")]
    public Transform posFinalPlayer;
    public Transform posInicialPlayer;
    public playerController _PlayerController;
    public float velocidadeAtual;
    public Color corFinalPlayer;
    public float tamanhoFinal = 0.5f;
    public bool finalFaseIniciar;


    [Header("Save Player")]
    public GameObject baseAtivar;

    [Header("Paineis")]
    public GameObject painelGOGato;
    public GameObject painelGOTempo;
    public GameObject painelSucesso;
    public Transform posInicialPainel;
    public Transform posDestinoPainel;
    public bool painelTempo;
    public bool painelGato;
    public bool painelSuce;
    public Text textoQueijoPSuce;
    public Text textoTempoPainel;
    public Text textoQueijoPTempo;
    public float velocidadePainelDescida = 8f;

    //Limit Corrotine Cat
    public bool corrotinaTempoCat;

    public catController _CatController;
    




    // Start is called before the first frame update
    void Start()
    {
        ratoMorto = false;
        corrotinaTempoCat = false;
        gatoInstanciar = true;
        finalFaseIniciar = false;

        painelTempo = false;
        painelGato = false;
        painelSuce = false;

        // First cat spawn; later ones come from gatoSpawnar and OnBecameInvisible.
        StartCoroutine("esperaInstaciaGato");
        textoTempo.text = timeLimite.ToString();
        StartCoroutine("tempoLimite");
        _PlayerController = FindObjectOfType(typeof(playerController)) as playerController;
        _CatController = FindObjectOfType(typeof(catController)) as catController;

        painelGOGato.transform.position = posInicialPainel.position;
        painelGOTempo.transform.position = posInicialPainel.position;
        painelSucesso.transform.position = posInicialPainel.position;


    }

    // Update is called once per frame
    void Update()
    {
        if(baseTeto1.transform.position.x == 184.5f & baseTeto2.transform.position.x == 183.99f){
            StartCoroutine("esperaTeto");
        }

        // After a catch by the cat, only the cat panel slides in.
        if(painelTempo == true && ratoMorto != true){
            painelGOTempo.transform.position = Vector3.MoveTowards(painelGOTempo.transform.position, posDestinoPainel.transform.position, velocidadePainelDescida * Time.deltaTime);
        }

        if(painelGato == true){
            painelGOGato.transform.position = Vector3.MoveTowards(painelGOGato.transform.position, posDestinoPainel.transform.position, velocidadePainelDescida * Time.deltaTime);
        }

        if(painelSuce == true){
            painelSucesso.transform.position = Vector3.MoveTowards(painelSucesso.transform.position, posDestinoPainel.transform.position, velocidadePainelDescida * Time.deltaTime);
            // With timeLimite at 130, the panel shows 90 seconds.
            float tempo = 220 - timeLimite;
            textoTempoPainel.text = "Você fez em: " + tempo + " segundos!";
        }

        // Stopping by name ends the self-restarting tempoLimite chain.
        if(_PlayerController.corrotinaParou == true || corrotinaTempoCat == true){
            StopCoroutine("tempoLimite");
        }

        
    }

    /// <summary>
    /// Called by playerController every frame after the end trigger; moves the player
    /// velocidadeAtual units per second toward posFinalPlayer, only once finalFaseIniciar is set.
    /// </summary>
    public void moverPlayerFinal(){
        if(finalFaseIniciar == true){
            _PlayerController.transform.position = Vector3.MoveTowards(_PlayerController.transform.position, posFinalPlayer.transform.position, velocidadeAtual * Time.deltaTime); 
        }
    }

    public void painelGatoDescida(){
         painelGOGato.transform.position = Vector3.MoveTowards(painelGOGato.transform.position, posDestinoPainel.transform.position, velocidadePainelDescida * Time.deltaTime); 
    }

    public void diminuirPlayer(){
        StartCoroutine("finalFaseColisao");
    }

    /// <summary>
    /// Called by objetoInvisivel when it leaves view, so another cat comes about 7 seconds later
    /// while spawning is allowed.
    /// </summary>
    public void gatoSpawnar(){
        if(gatoInstanciar == true){
                StartCoroutine("esperaInstaciaGato");
            }
    }

    void OnBecameInvisible(){
        Destroy(gatoSpanw.gameObject);
        if(gatoInstanciar == true){
                StartCoroutine("esperaInstaciaGato");
            }
    }


    /// <summary>
    /// The end sequence unlocks only when the total lands exactly on 100; the player adds 1 per
    /// cheese.
    /// </summary>
    public void pontuar(int pontuar){
        pontos += pontuar;
        textoScore.text = "Queijos: " + pontos;
        textoQueijoPSuce.text = "Queijos Coletados: " + pontos;
        textoQueijoPTempo.text = "Queijos Coletados: " + pontos;

        if(pontos == 100){
            finalFaseIniciar = true;
        }
    }

    /// <summary>
    /// Called every frame while the player is between posA and posB; acts only on the frame Fire1
    /// is pressed, moving the lever to a fixed world position.
    /// </summary>
    public void mudaAlavancaPrimeira(){
        if(Input.GetButtonDown("Fire1")){
            alavancaTR1.transform.position = new Vector3(39.32f, 1.56f, transform.position.z);
            baseMover.SetActive(true);
            setaPrimeiraAla.SetActive(true);
        }
    }

    public void mudaAlavancaSegunda(){
        if(Input.GetButtonDown("Fire1")){
            alavancaTR2.transform.position = new Vector3(79.87f, -3.1894f, transform.position.z);
            caixotesEnable.SetActive(false);
            baseAtivar.SetActive(true);
            setaSegungaAla.SetActive(true);
        }
    }

    /// <summary>
    /// Moves both ceiling pieces to fixed positions and, after esperaTeto's one-second wait,
    /// enables the falling cheeses.
    /// </summary>
    public void abrirTeto(){
        if(Input.GetButtonDown("Fire1")){
            alavancaTR3.transform.position = new Vector3(170.42f, -3.1894f, transform.position.z);
            StartCoroutine("esperaTeto");
            baseTeto1.transform.position = new Vector3(167.41f, 4.9f, transform.position.z);
            baseTeto2.transform.position = new Vector3(172.83f, 4.9f, transform.position.z);
            setaCima.SetActive(true);
        }
    }

    /// <summary>
    /// Shrinks the player from scale 1 by 0.025 every 0.1 seconds and eases its colour 10% toward
    /// corFinalPlayer each step; with tamanhoFinal 0.5 that is about 20 steps, roughly two seconds.
    /// </summary>
    IEnumerator finalFaseColisao(){
       if(finalFaseIniciar == true){
            float scala = 1;
            while(scala > tamanhoFinal){
                gatoInstanciar = false;
                _PlayerController.transform.localScale = new Vector3(scala,scala,scala);
                _PlayerController.playerSR.color = Color.Lerp(_PlayerController.playerSR.color, corFinalPlayer, 0.1f);
                yield return new WaitForSeconds(.1f);
                scala-= .025f;
            }
       }
     
    }

    IEnumerator esperaTeto(){
        yield return new WaitForSeconds(1f);
        queijosCair.SetActive(true);
    }

    /// <summary>
    /// gatoInstanciar is checked only before the 7-second wait; Random.Range with ints excludes the
    /// upper bound, so localInstanciar is 1 or 2.
    /// </summary>
    IEnumerator esperaInstaciaGato(){
        if(gatoInstanciar == true){
        yield return new WaitForSeconds(7f);
        localInstanciar = Random.Range(1, 3);
            if(localInstanciar == 1){
                playOneShot(fxCat);
                Instantiate(gatoSpanw, pontoA.transform.position, transform.localRotation);
            }else if(localInstanciar == 2){
                playOneShot(fxCat);
                Instantiate(gatoSpanw, pontoB.transform.position, transform.localRotation);
            }
        }  
    }

    /// <summary>
    /// Waits one second, then decrements timeLimite or, at 0, blocks movement, shows the timeout
    /// panel and stops spawns; it restarts itself, so the zero branch repeats each second until
    /// Update stops it.
    /// </summary>
    IEnumerator tempoLimite(){
      yield return new WaitForSeconds(1f);
        if(timeLimite > 0){
            timeLimite--;
            textoTempo.text = timeLimite.ToString();
        }else{
            _PlayerController.desabilitaMovimento= false;
            painelGOTempo.SetActive(true);
            painelTempo = true;
            gatoInstanciar = false;
        }
        StartCoroutine("tempoLimite");
    }

    public void playOneShot(AudioClip audio)
    {
        fxSource.PlayOneShot(audio);
    }
}
