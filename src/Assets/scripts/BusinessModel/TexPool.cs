/*
 * Singleton holding the textures for the current jigsaw: piece sprites, the photo texture, one or
 * more mask sheets and optional premixed textures, plus a shared material built from them.
 * LoadMaskTex fills these and discards the old material, PieceMatTmp builds the material on first
 * use afterwards, and ClearAssetInPlayStage releases the photo and live bundle and drops the
 * masks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class TexPool
{
	#region singleton

	static readonly TexPool _inst = new TexPool();

	private TexPool()
	{}

	public static TexPool inst
	{
		get
		{
			return _inst;
		}
	}
	#endregion

	#region main texture
	public Sprite[] arrJigsawTex;
	public Texture2D texIllumate;
	#endregion

	#region mask textue

	public Texture2D[] arrTexMask;
	public Texture2D[] arrTexMix;

	public AssetBundle liveBundle;
	public AssetBundle briefBundle;

	private Material _matAllInOne;
	private List<string> _lstMaskInSec;
	#endregion

    #region brief texture 

    private Dictionary<string, Texture2D> _dictBriefTex = new Dictionary<string, Texture2D>();

    #endregion

	/// <summary>
	/// texIllumate must already be set, since the border is drawn on it and premixing reads it.
	/// With cnt above 1, sheets tile0, tile1 and so on are loaded, their sprites merged and sorted
	/// by name, and names from every sheet after the first are recorded for MaskInFirst.
	/// </summary>
	public void LoadMaskTex( string name, int cnt = 1, bool premix = false, AssetBundle bundle = null )
	{
		arrTexMask = new Texture2D[ cnt ];
		arrTexMix = new Texture2D[ cnt ];

		_lstMaskInSec = new List<string>();

		if ( cnt == 1 ) {
			if ( bundle == null ) {
				arrJigsawTex = Resources.LoadAll<Sprite>( name + "/tile" );
			} else {
				arrJigsawTex = bundle.LoadAssetWithSubAssets<Sprite>( "tile" );
			}
			arrTexMask[0] = arrJigsawTex[0].texture;
			if ( premix ) {
				arrTexMix[0] = PhotoUtil.MixPhoto2Jigsaw( arrJigsawTex, texIllumate );
			}
		} else {
			List<Sprite> lst = new List<Sprite>();
			Sprite[] arr;
			for ( int i = 0; i < cnt; i++ ) {
				if ( bundle == null ) {
					arr = Resources.LoadAll<Sprite>( name + "/tile" + i );
				} else {
					arr = bundle.LoadAssetWithSubAssets<Sprite>( "tile" + i );
				}
				arrTexMask[i] = arr[0].texture;
				if ( premix ) {
					arrTexMix[i] = PhotoUtil.MixPhoto2Jigsaw( arr, texIllumate );
				}

				if ( i > 0 ) {
					foreach ( Sprite sp in arr ) {
						_lstMaskInSec.Add( sp.name );
					}
				}

				lst.AddRange( arr );
			}

			arrJigsawTex = lst.OrderBy( sp => sp.name ).ToArray();
		}

		int borderW = PhotoUtil.CalBorderSize( texIllumate.width );
		PhotoUtil.DrawBorder( texIllumate, borderW );

		// Discarding the material forces PieceMatTmp to rebuild it with the new mask textures.
		ClearMat();
	}

	/// <summary>
	/// Ignores idx and returns one shared copy of the MaskPieceMatTmp material; a second alpha
	/// texture is bound only when two or more mask sheets were loaded.
	/// </summary>
	public Material PieceMatTmp( int idx )
	{
		if ( _matAllInOne == null ) {
			Material mat = Resources.Load<Material>( "Material/MaskPieceMatTmp" );
			_matAllInOne = new Material( mat );

			if ( Photographer.Inst.texFilm != null ) {
				_matAllInOne.SetTexture( "_MainTex", Photographer.Inst.texFilm );
			} else {
				Debug.LogError( "main film not been set" );
			}
			_matAllInOne.SetTexture( "_AlphaTex", arrTexMask[0] );
            if (arrTexMask.Length > 1) {
                _matAllInOne.SetTexture("_AlphaTex2", arrTexMask[1]);
            }
		}

		return _matAllInOne;
	}

	public void RefreshMat()
	{
		if ( _matAllInOne == null ) {
			return;
		}

		_matAllInOne.SetTexture( "_MainTex", Photographer.Inst.texFilm );
	}

	public bool MaskInFirst( string name )
	{
		// A sprite name counts as on the first sheet unless it was recorded from a later one;
		// before any load every name does.
		return _lstMaskInSec == null || _lstMaskInSec.IndexOf( name ) == -1;
	}

	private void ClearMat()
	{
		if ( _matAllInOne == null ) {
			return;
		}
		GameObject.Destroy( _matAllInOne );
		_matAllInOne = null;
	}

	public void ClearAssetInPlayStage()
	{
		if ( texIllumate != null ) {
			GameObject.Destroy( texIllumate );
			texIllumate = null;
		}
        arrTexMask = null;
        arrTexMix = null;

		if ( liveBundle != null ) {
			// Unload(true) also destroys objects loaded from the bundle.
			liveBundle.Unload( true );
			liveBundle = null;
		}
	}

    public Texture2D GetBriefTex2d( string name )
    {
        if ( _dictBriefTex.ContainsKey( name ) ) {
            return _dictBriefTex[name];
        }
        return null;
    }
}
