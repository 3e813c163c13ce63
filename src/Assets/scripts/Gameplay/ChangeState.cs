using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChangeState : MonoBehaviour
{
    // Start is called before the first frame update
    public Button btnLive;
    void Start()
    {
        // Fails if btnLive is not assigned in the Inspector.
        Button btnLocal = btnLive.GetComponent<Button>();
        btnLocal.onClick.AddListener(OnLiveClick);
    }

    private void OnLiveClick()
    {
        // Scene "Live" must be in Build Settings; loading it replaces the current scene.
        SceneManager.LoadScene("Live");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
