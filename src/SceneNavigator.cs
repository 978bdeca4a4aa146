/*
 * Loads a scene by name or quits the application when its methods are invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneNavigator : MonoBehaviour
{
    public void mudarCena(string cenaDestino)
    {
    SceneManager.LoadScene(cenaDestino);
    }

    public void sair()
    {
        Application.Quit();
        
    }
}
