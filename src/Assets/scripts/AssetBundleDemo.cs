/*
 * Downloads an asset bundle at Start and loads one texture from it into a static field that other
 * code can read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class AssetBundleDemo : MonoBehaviour
{

    public static Texture2D texInAB;

    void Start ( )
    {
        StartCoroutine( InstantiateObject() );
    }

    IEnumerator InstantiateObject ( )
    {
        string uri = "https://assets.example/jigsaw/ab/bundle";
        UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle( uri );
        yield return request.SendWebRequest();
        // GetContent must run before Dispose, because the bundle is taken from the request's
        // download handler.
        AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(request);
        request.Dispose();
        texInAB = bundle.LoadAsset<Texture2D>( "angeer01" );
        Debug.Log( "ab ok" );
    }

    void Update ( )
    {

    }
}
