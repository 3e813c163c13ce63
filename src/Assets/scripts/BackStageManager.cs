/*
 * On Awake, if the jigsaw model is animated, instantiates the live prefab from a loaded asset
 * bundle under this object and hands it to a new Director component.
 */
using UnityEngine;
using LitJson;
public class BackStageManager : MonoBehaviour
{

    private Sprite _imgBackground;

    private GameObject _objAnm;

    void Awake ( )
    {
        InitStage();
    }

    void OnDestroy ( )
    {
        DisposeStage();
    }

    /// <summary>
    /// 初始化舞台、布景
    /// </summary>
    private void InitStage ( )
    {
        if ( JigsawModel.inst.isAnm )
        {
            GameObject goLive = TexPool.inst.liveBundle.LoadAsset<GameObject>( "live" );
            _objAnm = Instantiate( goLive );
            // Parenting under this object means the instance is destroyed along with it.
            _objAnm.transform.parent = this.transform;
            this.gameObject.AddComponent<Director>().Init( _objAnm );
        }

    }

    /// <summary>
    /// 销毁场景
    /// </summary>
    private void DisposeStage ( )
    {

    }
}
