/*
 * Checks the level through xUnit: the constructor releases the inputs, loads "Fase" fresh and
 * steps one frame, so each test begins with the scripts already started. The tests move the mouse,
 * hold buttons or axes, call contact handlers through SendMessage, step frames with Engine.Frame
 * and Engine.Run, and then read gameController and playerController fields, active states and the
 * clips recorded by the AudioSource. Input, the scene and the frame counter are static, and the
 * frame counter is never reset, so every timing check is relative to the start of its test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static Cenas;

// The stand-in's scene is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JogoTests
{
    readonly gameController gc;
    readonly playerController pc;
    readonly GameObject rato;
    readonly Rigidbody2D rb;

    public JogoTests()
    {
        foreach (var botao in new[] { "Shift", "Fire3", "Jump", "Fire1" }) Input.SetButton(botao, false);
        Input.SetAxis("Horizontal", 0);
        Cenas.Registrar();
        SceneManager.LoadScene("Fase");
        gc = Achar<gameController>();
        pc = Achar<playerController>();
        rato = pc.gameObject;
        rb = rato.GetComponent<Rigidbody2D>();
        Engine.Frame();
    }

    static T Achar<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

    void Toca(string mensagem, string nome)
    {
        var outro = Objeto(nome);
        // Trigger handlers get the other object's Collider2D and collision handlers a Collision2D,
        // chosen by whether the message name contains "Trigger".
        rato.SendMessage(mensagem, mensagem.Contains("Trigger") ? outro.GetComponent<Collider2D>() : new Collision2D(outro));
    }

    void PoeRato(float x, float y = 0) => rato.transform.position = new Vector3(x, y, 0);

    GameObject GatoChega(int semente)
    {
        // The seed fixes the spawn side; frames step until the clone appears, for at most 8 s, and
        // one more frame lets the clone's copied scripts, which are not started, run Start.
        // Returns null if no cat came.
        Random.InitState(semente);
        for(float fim = Time.time + 8; !Objeto("gato(Clone)") && Time.time < fim;) Engine.Frame();
        Engine.Frame();
        return Objeto("gato(Clone)");
    }

    [Fact]
    public void J1_menu_carrega_a_fase_e_sai()
    {
        SceneManager.LoadScene("Menu");
        var menu = Achar<SceneNavigator>();
        menu.mudarCena("Fase");
        Assert.Null(Objeto("menu"));
        Assert.NotNull(Achar<gameController>());
        menu.sair();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void J2_anda_corre_vira_e_acelera()
    {
        var animator = rato.GetComponent<Animator>();
        Input.SetAxis("Horizontal", -1);
        Engine.Frame();
        // The walking speed is velocidadeRato, 5, and moving left flips the sprite with a
        // localScale.x of -1; holding Shift raises the speed to 6.
        Assert.Equal(-5, rb.velocity.x);
        Assert.Equal(-1, rato.transform.localScale.x);
        Assert.Equal(1, animator.GetInteger("varIdle"));
        Input.SetButton("Shift", true);
        Engine.Frame();
        Assert.Equal(-6, rb.velocity.x, 3);
        Input.SetButton("Shift", false);
        Input.SetAxis("Horizontal", 1);
        Engine.Frame();
        Assert.Equal(1, rato.transform.localScale.x);
        Input.SetAxis("Horizontal", 0);
        Engine.Frame();
        Assert.Equal(0, rb.velocity.x);
        Assert.Equal(0, animator.GetInteger("varIdle"));
        Input.SetButton("Fire3", true);
        // Two frames with Fire3 held double velocidadeRato to 10, and one frame after the release
        // it is back to 5.
        Engine.Run(0.04f);
        Assert.Equal(10, pc.velocidadeRato);
        Input.SetButton("Fire3", false);
        Engine.Frame();
        Assert.Equal(5, pc.velocidadeRato);
    }

    [Fact]
    public void J3_pula_so_de_uma_camada_de_chao()
    {
        var animator = rato.GetComponent<Animator>();
        // At y 3 the groundCheck is at y 2.5, on the cheese moved there, which is on layer 0 and
        // so is not ground: no jump and no sound.
        PoeRato(31, 3);
        Objeto("queijo0").transform.position = new Vector3(31, 2.5f, 0);
        Aperta("Jump");
        Assert.Equal(0, rb.velocity.y);
        Assert.Empty(gc.fxSource.played);
        Assert.False(animator.GetBool("grounded"));
        PoeRato(31);
        Aperta("Jump");
        // The expected jump speed is forcaPulo × deltaTime = 400 × 0.02 = 8.
        Assert.Equal(pc.forcaPulo * Time.deltaTime, rb.velocity.y, 3);
        Assert.Equal(gc.fxPulo, gc.fxSource.played.Single());
        Assert.True(animator.GetBool("grounded"));
        Assert.Equal(rb.velocity.y, animator.GetFloat("velocidadeY"));
    }

    [Fact]
    public void J4_queijo_pontua_e_some()
    {
        // Trigger and collision contacts both score; the three texts are updated together, and
        // each touched cheese is destroyed.
        Toca("OnTriggerEnter2D", "queijo0");
        Toca("OnCollisionEnter2D", "queijo1");
        Assert.Equal("Queijos: 2", gc.textoScore.text);
        Assert.Equal("Queijos Coletados: 2", gc.textoQueijoPSuce.text);
        Assert.Equal("Queijos Coletados: 2", gc.textoQueijoPTempo.text);
        Assert.Null(Objeto("queijo0"));
        Assert.Null(Objeto("queijo1"));
        Assert.Equal(new[] { gc.fxPontosQueijo, gc.fxPontosQueijo }, gc.fxSource.played);
        Assert.False(gc.finalFaseIniciar);
    }

    [Fact]
    public void J5_alavancas_com_Fire1_no_alcance()
    {
        PoeRato(39.5f);
        Aperta("Fire1");
        Assert.Equal(new Vector3(39.32f, 1.56f, 0), gc.alavancaTR1.position);
        Assert.True(gc.baseMover.activeSelf && gc.setaPrimeiraAla.activeSelf);
        PoeRato(80);
        Aperta("Fire1");
        Assert.False(gc.caixotesEnable.activeSelf);
        Assert.True(gc.baseAtivar.activeSelf && gc.setaSegungaAla.activeSelf);
        PoeRato(170);
        Aperta("Fire1");
        // The third lever moves the two ceiling pieces apart, to x 167.41 and 172.83; the falling
        // cheeses appear only after a 1 s delay.
        Assert.Equal(167.41f, gc.baseTeto1.transform.position.x);
        Assert.Equal(172.83f, gc.baseTeto2.transform.position.x);
        Assert.True(gc.setaCima.activeSelf);
        Assert.False(gc.queijosCair.activeSelf);
        Engine.Run(1);
        Assert.True(gc.queijosCair.activeSelf);
    }

    [Fact]
    public void Alavanca_fora_do_alcance_ou_sem_Fire1_nada_faz()
    {
        PoeRato(41.5f);
        // Fire1 is pressed out of range, at 41.5, past posB's x of 41, and is still held when the
        // mouse reaches the second lever; holding alone acts on no lever.
        Input.SetButton("Fire1", true);
        Engine.Frame();
        PoeRato(80);
        Engine.Run(0.1f);
        Assert.False(gc.baseMover.activeSelf);
        Assert.True(gc.caixotesEnable.activeSelf);
        Assert.False(gc.baseAtivar.activeSelf);
    }

    [Fact]
    public void J6_queijo_gigante()
    {
        Toca("OnCollisionEnter2D", "queijoGGCair");
        Assert.True(gc.queijoG.activeSelf);
        Assert.Null(Objeto("queijoGGCair"));
        Assert.Equal(gc.fxPontosQueijo, gc.fxSource.played.Single());
    }

    [Fact]
    public void J7_plataforma_leva_o_rato_enquanto_ele_toca()
    {
        var plataforma = Objeto("plataforma").transform;
        float x = plataforma.position.x;
        Toca("OnCollisionEnter2D", "plataforma");
        Engine.Run(1);
        // The platform moves 1.5 units in 1 s and carries the mouse the same distance, from 31 to
        // 32.5; after the exit contact the mouse stays put.
        Assert.Equal(x + 1.5f, plataforma.position.x, 3);
        Assert.Equal(32.5f, rato.transform.position.x, 3);
        Toca("OnCollisionExit2D", "plataforma");
        Engine.Run(1);
        Assert.Equal(32.5f, rato.transform.position.x, 3);
    }

    [Fact]
    public void Plataforma_volta_em_cada_ponta()
    {
        var plataforma = Objeto("plataforma").transform;
        float maior = 0, menor = 100;
        // 500 frames are 10 s; at 1.5 units a second the 6-unit run takes 4 s, so the platform
        // goes from 44 to 50, back to 44, and 3 more units to 47, inside 46 to 48.
        for(int i = 0; i < 500; i++){
            Engine.Frame();
            maior = System.Math.Max(maior, plataforma.position.x);
            menor = System.Math.Min(menor, plataforma.position.x);
        }
        Assert.Equal(50, maior, 3);
        Assert.Equal(44, menor, 3);
        Assert.InRange(plataforma.position.x, 46, 48);
    }

    [Fact]
    public void J8_avisos()
    {
        Toca("OnCollisionEnter2D", "alert");
        Assert.True(pc.warning1.activeSelf);
        Assert.False(pc.warning2.activeSelf);
        Toca("OnCollisionEnter2D", "alert1");
        Assert.True(pc.warning2.activeSelf);
    }

    [Fact]
    public void J9_caixote_some_um_segundo_depois_do_rato()
    {
        var caixote = Objeto("caixote");
        // A contact from anything but the mouse does nothing; the mouse's contact hides the crate
        // after 1 s, so it is still shown at 0.9 s and gone by 1.02 s.
        caixote.SendMessage("OnCollisionEnter2D", new Collision2D(Objeto("alert")));
        Engine.Run(1.1f);
        Assert.True(caixote.activeSelf);
        caixote.SendMessage("OnCollisionEnter2D", new Collision2D(rato));
        Engine.Run(0.9f);
        Assert.True(caixote.activeSelf);
        Engine.Run(0.12f);
        Assert.False(caixote.activeSelf);
    }

    [Fact]
    public void J10_contagem_regressiva_ate_esgotar()
    {
        // With 2 s the text reads 1 and then 0 at each second, and the time-out panel is shown by
        // the third; after that, movement input is ignored and the panel has slid to its
        // destination.
        gc.timeLimite = 2;
        Engine.Run(1);
        Assert.Equal("1", gc.textoTempo.text);
        Engine.Run(1);
        Assert.Equal("0", gc.textoTempo.text);
        Engine.Run(1);
        Assert.True(gc.painelGOTempo.activeSelf);
        Assert.False(gc.gatoInstanciar);
        Input.SetAxis("Horizontal", 1);
        Engine.Run(1);
        Assert.Equal(0, rb.velocity.x);
        Assert.Equal(gc.posDestinoPainel.position, gc.painelGOTempo.transform.position);
    }

    [Fact]
    public void Painel_de_tempo_para_quando_o_gato_ja_pegou_o_rato()
    {
        gc.timeLimite = 0;
        gc.velocidadePainelDescida = 0.5f;
        var gato = GatoChega(1);
        gato.SendMessage("OnTriggerEnter2D", rato.GetComponent<Collider2D>());
        var painel = gc.painelGOTempo.transform.position;
        Engine.Run(1);
        Assert.Equal(painel, gc.painelGOTempo.transform.position);
        Assert.NotEqual(gc.posInicialPainel.position, gc.painelGOGato.transform.position);
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(0, 2)]
    public void J11_gato_chega_por_um_lado_e_pega_o_rato(int semente, int lado)
    {
        Engine.Run(6.9f);
        Assert.Null(Objeto("gato(Clone)"));
        var gato = GatoChega(semente);
        var ponto = lado == 1 ? gc.pontoA : gc.pontoB;
        Assert.Equal(lado, gc.localInstanciar);
        Assert.Equal(lado == 1 ? 5 : -5, gato.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(lado == 1 ? 1 : -1, gato.transform.localScale.x);
        Assert.Equal(ponto.position.x, gato.transform.position.x, 0);
        Assert.Equal(gc.fxCat, gc.fxSource.played.Single());

        gato.SendMessage("OnTriggerEnter2D", rato.GetComponent<Collider2D>());
        // After the catch the countdown text stays frozen, the mouse is destroyed, and the
        // collision clip is the last one played.
        var tempo = gc.textoTempo.text;
        Engine.Run(2);
        Assert.True(gato.GetComponent<Animator>().GetBool("colidiRato"));
        Assert.True(gc.painelGOGato.activeSelf);
        Assert.Equal(gc.posDestinoPainel.position, gc.painelGOGato.transform.position);
        Assert.Equal(tempo, gc.textoTempo.text);
        Assert.False(gc.gatoInstanciar);
        Assert.Equal(gc.fxColideRato, gc.fxSource.played.Last());
        Assert.Null(Objeto("rato"));
    }

    [Fact]
    public void J12_gato_fora_da_tela_some_e_vem_outro_ate_parar()
    {
        // A cat that leaves the view is destroyed and another comes only after the spawn wait;
        // after a catch, no new cat comes within 8 s.
        GatoChega(1).SendMessage("OnBecameInvisible");
        Assert.Null(Objeto("gato(Clone)"));
        Engine.Run(6.9f);
        Assert.Null(Objeto("gato(Clone)"));
        var gato = GatoChega(1);
        gato.SendMessage("OnTriggerEnter2D", rato.GetComponent<Collider2D>());
        gato.SendMessage("OnBecameInvisible");
        Engine.Run(8);
        Assert.Null(Objeto("gato(Clone)"));
    }

    [Fact]
    public void J13_saida_so_com_100_queijos_e_o_rato_diminui()
    {
        // 5.5 s run first, so the success panel reads 5 seconds and timeLimite shows 220 − 5 =
        // 215.
        Engine.Run(5.5f);
        for(int i = 0; i < 99; i++) Toca("OnTriggerEnter2D", "queijo" + i);
        // With 99 cheeses the end trigger does nothing; the 100th cheese sets finalFaseIniciar.
        Toca("OnTriggerEnter2D", "ativaFinal");
        Engine.Frame();
        Assert.False(gc.painelSucesso.activeSelf);
        Toca("OnTriggerEnter2D", "queijo99");
        Assert.True(gc.finalFaseIniciar);

        float x = rato.transform.position.x;
        Input.SetAxis("Horizontal", -1);
        // Inside the end trigger gravity is off, the panel shows and input is ignored: the mouse
        // moves at velocidadeAtual, 3 units in 1 s, against the held left axis.
        Toca("OnTriggerEnter2D", "ativaFinal");
        Assert.Equal(0, rb.gravityScale);
        Assert.True(gc.painelSucesso.activeSelf);
        Engine.Run(1);
        Assert.Equal(0, rb.velocity.x);
        Assert.Equal(x + gc.velocidadeAtual, rato.transform.position.x, 3);
        Assert.Equal(gc.posDestinoPainel.position, gc.painelSucesso.transform.position);
        Assert.Equal("Você fez em: 5 segundos!", gc.textoTempoPainel.text);
        Assert.Equal(215, gc.timeLimite);

        Toca("OnTriggerEnter2D", "diminuirPlayer");
        Assert.Equal(1, rato.transform.localScale.y);
        Engine.Run(2.1f);
        Assert.InRange(rato.transform.localScale.y, gc.tamanhoFinal, gc.tamanhoFinal + 0.03f);
        Assert.InRange(pc.playerSR.color.a, gc.corFinalPlayer.a, 0.15f);
    }

    [Fact]
    public void J14_camera_segue_o_rato()
    {
        var camera = Achar<moverCamera>().camera.transform;
        PoeRato(100);
        Engine.Frame();
        Assert.Equal(new Vector3(100, 0, -10), camera.position);
        // The camera takes the mouse's x with z -10; with ratoMorto set, it stays put.
        gc.ratoMorto = true;
        PoeRato(120);
        Engine.Frame();
        Assert.Equal(100, camera.position.x);
    }

    [Fact]
    public void Camera_espera_no_limite_ate_o_rato_voltar()
    {
        var camera = Achar<moverCamera>().camera.transform;
        // For each limit, 180 and 10, the camera follows to the first x past it (185 or 5), holds
        // there while the mouse goes further (190 or 0), and follows again once the mouse is back
        // inside (170 or 20).
        foreach (var (fora, alem, dentro) in new[] { (185f, 190f, 170f), (5f, 0f, 20f) })
        {
            PoeRato(fora);
            Engine.Frame();
            PoeRato(alem);
            Engine.Frame();
            Assert.Equal(fora, camera.position.x);
            PoeRato(dentro);
            Engine.Frame();
            Assert.Equal(dentro, camera.position.x);
        }
    }
}
