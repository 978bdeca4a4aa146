// The start: does Unity's part for the menu and a few seconds of the level, and prints what a player sees.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using static Cenas;

// Must come first: with no builders registered, LoadScene prints a message and builds nothing.
Cenas.Registrar();
SceneManager.LoadScene("Menu");
Console.WriteLine("Menu: " + string.Join(", ", Engine.objects.Select(o => o.name)) + "; botão Jogar -> mudarCena(\"Fase\")");
// Navegador picks the first active SceneNavigator, here the menu's; mudarCena then replaces the
// menu with the level.
Navegador().mudarCena("Fase");

var gc = (gameController)Object.FindObjectOfType(typeof(gameController));
var rato = ((playerController)Object.FindObjectOfType(typeof(playerController))).gameObject;
// A snapshot of active names; each Mostrar prints only what changed since the previous snapshot.
var vistos = Ativos();
int sons = 0;

// Each second is 50 frames of 0.02 s, so this runs 25 frames.
Engine.Run(0.5f);
Mostrar("parado");
Input.SetAxis("Horizontal", 1);
Engine.Run(1);
Mostrar("andando (Horizontal 1)");
Input.SetButton("Shift", true);
Engine.Run(0.5f);
Mostrar("correndo (Shift)");
Input.SetButton("Shift", false);
Input.SetAxis("Horizontal", 0);
Aperta("Jump");
Engine.Run(0.2f);
Mostrar("pulo (Jump)");
// No gravity here: the host lands the mouse back on the ground, as Unity's physics would.
rato.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
rato.transform.position = new Vector3(rato.transform.position.x, 0, 0);
Aperta("Fire1");
Mostrar("Fire1 na alavanca 1");
for(int i = 0; i < 3; i++){
    rato.SendMessage("OnTriggerEnter2D", Objeto("queijo" + i).GetComponent<Collider2D>());
}
Mostrar("três queijos tocados");
rato.SendMessage("OnCollisionEnter2D", new Collision2D(Objeto("plataforma")));
Engine.Run(2);
Mostrar("sobre a plataforma móvel");
rato.SendMessage("OnCollisionExit2D", new Collision2D(Objeto("plataforma")));
Objeto("caixote").SendMessage("OnCollisionEnter2D", new Collision2D(rato));
rato.SendMessage("OnCollisionEnter2D", new Collision2D(Objeto("alert")));
Engine.Run(1.1f);
Mostrar("no caixote e no aviso");
// Runs the frames left to reach 7.2 s of game time: 267 frames (5.34 s) have passed by now, so the
// 1.86 s left adds 93 frames and the run stops at frame 360.
Engine.Run(7.2f - Time.time);
Mostrar("7 s: o gato chegou em " + Objeto("gato(Clone)").transform.position);
Navegador().sair();
Console.WriteLine(Application.quitRequested ? "sair(): Application.Quit, fim." : "sair() não encerrou.");

SceneNavigator Navegador() => (SceneNavigator)Object.FindObjectOfType(typeof(SceneNavigator));

HashSet<string> Ativos() => Engine.objects.Where(o => o.activeSelf).Select(o => o.name).ToHashSet();

void Mostrar(string momento)
{
    var agora = Ativos();
    var animator = rato.GetComponent<Animator>();
    Console.WriteLine($"[{Time.time,5:0.00}s] {momento}");
    Console.WriteLine($"    {gc.textoScore.text} | tempo {gc.textoTempo.text} | rato em {rato.transform.position}, velocidade {rato.GetComponent<Rigidbody2D>().velocity}"
        + $" | varIdle {animator.GetInteger("varIdle")}, grounded {animator.GetBool("grounded")}");
    // The "queijo" filter hides every cheese, and also queijoG, queijosCair and queijoGGCair,
    // since their names start with that word.
    var mostrados = agora.Except(vistos).Where(n => !n.StartsWith("queijo"));
    var escondidos = vistos.Except(agora).Where(n => !n.StartsWith("queijo"));
    if(mostrados.Any()) Console.WriteLine("    aparece: " + string.Join(", ", mostrados));
    if(escondidos.Any()) Console.WriteLine("    some: " + string.Join(", ", escondidos));
    // sons holds how many clips were printed before, so only the clips played since the last call
    // are listed.
    if(gc.fxSource.played.Count > sons) Console.WriteLine("    sons: " + string.Join(", ", gc.fxSource.played.Skip(sons).Select(c => c.name)));
    vistos = agora;
    sons = gc.fxSource.played.Count;
}
