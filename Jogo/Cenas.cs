/*
 * Registrar stores the builders Menu and Fase under the scene names "Menu" and "Fase", and
 * SceneManager.LoadScene destroys every object before it runs the chosen builder. Every object is
 * made through Novo, which names, positions and activates it and adds a box Collider2D only when a
 * size is given; Ponto and Texto wrap Novo for bare markers and UI text. Fase wires these objects
 * into the fields of gameController, playerController, moverPlataformas, moverCamera and
 * caixoteInvisivel, and takes the cat template out of the engine's list. Objeto and Aperta let
 * Program and the tests find objects by name and press a button for one frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity's scene files would do: builds the menu and the level, puts every script
/// of src/ on its object and sets each field that the scripts read. The start and the tests use it.
/// </summary>
public static class Cenas
{
    /// <summary>
    /// The ground's layer; whatIsGround turns it into the mask 1 &lt;&lt; 8 = 256, and the tests
    /// show that a cheese on the default layer 0 under the groundCheck does not count as ground.
    /// </summary>
    public const int camadaChao = 8;

    /// <summary>
    /// Run it before any LoadScene; calling it again only replaces the same two entries, which lets
    /// every test call it.
    /// </summary>
    public static void Registrar()
    {
        SceneManager.scenes["Menu"] = Menu;
        SceneManager.scenes["Fase"] = Fase;
    }

    static void Menu()
    {
        var menu = new GameObject("menu");
        menu.AddComponent<SceneNavigator>();
        menu.AddComponent<_GCMenu>();
    }

    static void Fase()
    {
        // Width 200 centred at x 95 covers x -5 to 195, and height 1 at y -1 puts its top at y
        // -0.5, the height of the mouse's groundCheck when the mouse stands at y 0.
        Novo("chao", 95, -1, "chao", tamanho: new Vector2(200, 1)).layer = camadaChao;

        var rato = Novo("rato", 31, 0, "player", tamanho: new Vector2(1, 1));
        rato.AddComponent<Rigidbody2D>();
        rato.AddComponent<Animator>();
        rato.AddComponent<SpriteRenderer>();
        var _PlayerController = rato.AddComponent<playerController>();
        // Made at world (31, -0.5) and then parented; SetParent keeps the world position, so it
        // becomes a fixed offset of (0, -0.5) under the mouse and moves with it.
        _PlayerController.groundCheck = Ponto("groundCheck", 31, -0.5f);
        _PlayerController.groundCheck.SetParent(rato.transform);
        _PlayerController.player = rato.transform;
        _PlayerController.whatIsGround = 1 << camadaChao;
        _PlayerController.forcaPulo = 400;
        _PlayerController.velocidadeRato = 5;
        _PlayerController.warning1 = Novo("warning1", 60, 2, ativo: false);
        _PlayerController.warning2 = Novo("warning2", 120, 2, ativo: false);

        var gc = Novo("gameController", 0, 0).AddComponent<gameController>();
        gc.posA = Ponto("posA", 38);
        gc.posB = Ponto("posB", 41);
        gc.alavancaTR1 = Ponto("alavanca1", 39.32f, 1);
        gc.baseMover = Novo("baseMover", 45, 3, ativo: false);
        gc.setaPrimeiraAla = Novo("setaPrimeiraAla", 45, 4, ativo: false);
        gc.caixotesEnable = Novo("caixotesEnable", 80, 0);
        gc.posC = Ponto("posC", 78);
        gc.posD = Ponto("posD", 82);
        gc.alavancaTR2 = Ponto("alavanca2", 79.87f, -2.5f);
        gc.setaSegungaAla = Novo("setaSegungaAla", 85, 4, ativo: false);
        gc.baseAtivar = Novo("baseAtivar", 85, 3, ativo: false);
        gc.baseTeto1 = Novo("baseTeto1", 169.4f, 4.9f);
        gc.baseTeto2 = Novo("baseTeto2", 170.9f, 4.9f);
        gc.queijosCair = Novo("queijosCair", 170, 8, ativo: false);
        gc.posE = Ponto("posE", 169);
        gc.posF = Ponto("posF", 172);
        gc.alavancaTR3 = Ponto("alavanca3", 170.42f, -2.5f);
        gc.setaCima = Novo("setaCima", 170, 6, ativo: false);
        gc.queijoG = Novo("queijoG", 100, 6, ativo: false);

        gc.fxSource = gc.gameObject.AddComponent<AudioSource>();
        gc.fxPontosQueijo = new AudioClip("fxPontosQueijo");
        gc.fxPulo = new AudioClip("fxPulo");
        gc.fxCat = new AudioClip("fxCat");
        gc.fxColideRato = new AudioClip("fxColideRato");

        // The cat is a prefab: kept out of the scene and copied in by gameController.
        var gato = Novo("gato", 0, 0, "gato", tamanho: new Vector2(1.5f, 1));
        gato.AddComponent<Rigidbody2D>();
        gato.AddComponent<Animator>();
        gato.AddComponent<SpriteRenderer>();
        gato.AddComponent<catController>();
        gato.AddComponent<objetoInvisivel>();
        // Out of Engine.objects, its catController never starts or updates and Objeto("gato")
        // finds nothing, while Instantiate still copies its components into each "gato(Clone)".
        Engine.objects.Remove(gato);
        gc.gatoSpanw = gato;
        gc.pontoA = Ponto("pontoA", 15);
        gc.pontoB = Ponto("pontoB", 65);

        gc.timeLimite = 220;
        gc.textoTempo = Texto("textoTempo");
        gc.textoScore = Texto("textoScore", "Queijos: 0");
        gc.posFinalPlayer = Ponto("posFinalPlayer", 190);
        gc.posInicialPlayer = Ponto("posInicialPlayer", 31);
        gc.velocidadeAtual = 3;
        gc.corFinalPlayer = new Color(1, 0.8f, 0.2f, 0);

        gc.painelGOGato = Novo("painelGOGato", 0, 0, ativo: false);
        gc.painelGOTempo = Novo("painelGOTempo", 0, 0, ativo: false);
        gc.painelSucesso = Novo("painelSucesso", 0, 0, ativo: false);
        gc.posInicialPainel = Ponto("posInicialPainel", 95, 8);
        gc.posDestinoPainel = Ponto("posDestinoPainel", 95, 3);
        gc.textoQueijoPSuce = Texto("textoQueijoPSuce");
        gc.textoTempoPainel = Texto("textoTempoPainel");
        gc.textoQueijoPTempo = Texto("textoQueijoPTempo");
        Novo("botoes", 95, 3).AddComponent<SceneNavigator>();

        // 100 cheeses at x 32, 33.5, ... up to 32 + 99 × 1.5 = 180.5, all at y 0.5; the tests'
        // exit case collects all 100 of them.
        for(int i = 0; i < 100; i++){
            Novo("queijo" + i, 32 + i * 1.5f, 0.5f, "queijo", tamanho: new Vector2(0.5f, 0.5f));
        }
        Novo("queijoGGCair", 100, 4, "queijoGGCair", tamanho: new Vector2(1, 1));
        Novo("alert", 60, 0, "alert", tamanho: new Vector2(1, 2));
        Novo("alert1", 120, 0, "alert1", tamanho: new Vector2(1, 2));
        Novo("ativaFinal", 185, 0, "ativaFinal", tamanho: new Vector2(1, 2));
        Novo("diminuirPlayer", 188, 0, "diminuirPlayer", tamanho: new Vector2(1, 2));

        var plataforma = Novo("plataforma", 44, -1, "plataformaMovel", tamanho: new Vector2(3, 0.5f));
        var mover = plataforma.AddComponent<moverPlataformas>();
        mover.plataformaMovel = plataforma.transform;
        mover.PointA = Ponto("PointA", 44, -1);
        mover.PointB = Ponto("PointB", 50, -1);

        var caixote = Novo("caixote", 55, 0, "caixote", tamanho: new Vector2(1, 1));
        caixote.AddComponent<caixoteInvisivel>().caixote = caixote;

        var camera = Novo("camera", 31, 0);
        // Novo puts z at 0, so the camera's depth of -10, which the tests expect it to keep, is
        // set here.
        camera.transform.position = new Vector3(31, 0, -10);
        var moverCam = camera.AddComponent<moverCamera>();
        moverCam.camera = camera.AddComponent<Camera>();
        moverCam.limiteCamEsquerda = Ponto("limiteCamEsquerda", 10);
        moverCam.limiteCamDireita = Ponto("limiteCamDireita", 180);
    }

    /// <summary>
    /// A linear search by exact name that returns the first match; it gives null for the hidden cat
    /// template and for anything destroyed, since Destroy removes objects from the list.
    /// </summary>
    public static GameObject Objeto(string nome) => Engine.objects.Find(o => o.name == nome);

    /// <summary>Presses a button for one frame, as a player's tap would.</summary>
    public static void Aperta(string botao)
    {
        // SetButton stores the current frame count, so GetButtonDown is true only during the Frame
        // below; the count then advances, so the release lands on the next count and GetButtonUp
        // is true in the following frame. Example: press at frame 10, Down during frame 10, Up
        // during frame 11.
        Input.SetButton(botao, true);
        Engine.Frame();
        Input.SetButton(botao, false);
    }

    /// <summary>
    /// Objects made inactive here are skipped by the engine's script loop, so their scripts start
    /// only once something activates them; without a size they get no Collider2D, and OverlapCircle
    /// cannot find them.
    /// </summary>
    static GameObject Novo(string nome, float x, float y, string tag = "Untagged", bool ativo = true, Vector2? tamanho = null)
    {
        var objeto = new GameObject(nome) { tag = tag };
        objeto.transform.position = new Vector3(x, y, 0);
        objeto.SetActive(ativo);
        if(tamanho != null){
            objeto.AddComponent<Collider2D>().size = tamanho.Value;
        }
        return objeto;
    }

    static Transform Ponto(string nome, float x, float y = 0) => Novo(nome, x, y).transform;

    static Text Texto(string nome, string texto = "")
    {
        var t = Novo(nome, 0, 0).AddComponent<Text>();
        t.text = texto;
        return t;
    }
}
