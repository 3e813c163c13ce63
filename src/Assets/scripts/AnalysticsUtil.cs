/*
 * Turns game actions such as ad callbacks, jigsaw starts, purchases and completions, coin flow,
 * picture views, spins and subscriptions into named analytics events with key/value parameters for
 * the third-party SDK. Init caches the SDK instance and registers NeedSend2AppsFlyer as its event
 * check. Before Init, every sender returns without sending, though some write a CLog line first.
 * All senders clear and refill one shared static dictionary, and they catch any exception and log
 * it instead of throwing. OnSubOp caches the open type that OnSubNew and OnSubRenew later report,
 * and non-daily purchases also post a buy record through a coroutine.
 */
using ThirdSdk;
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;

public class AnalysticsUtil
{
    /// <summary>
    /// Null until Init runs; every sender checks it and drops the event while it is null.
    /// </summary>
    private static ThirdSDK _sdk;

    /// <summary>
    /// When true, PostBuyInfo returns without posting anything.
    /// </summary>
    public static bool isTest;
    /// <summary>
    /// One dictionary is shared by every sender, and each call clears it before adding keys. A key
    /// left over from the previous event would otherwise be sent again, or make Add throw on the
    /// duplicate. The same instance is passed to SendAnalyticsEvent each time.
    /// </summary>
    private static Dictionary<string, object> _dictParams = new Dictionary<string, object>();

    /// <summary>
    /// Must run before any sender for events to reach the SDK. The callback registered here
    /// answers, for an event name, whether it is in LST_APPS_FLYER.
    /// </summary>
    public static void Init ( )
    {
        _sdk = ThirdSDK.inst;
        _sdk.SetAppsFlyerCheckEventCallback( NeedSend2AppsFlyer );
    }

    /// <summary>
    /// Sends an ad event named by strEvent, with source and unit always present. Each optional
    /// argument is added only when it differs from its default sentinel: reason when not empty,
    /// loadSec and game when not -1, fcnt and ftotal when not 0, and scene and group when not null
    /// or empty. For example, CollectAD(e, "s", "u", loadSec: 2.5) sends only source, unit and
    /// load_sec = 2.5.
    /// </summary>
    public static void CollectAD(
        string strEvent ,
        string source , 
        string unit , 
        string reason = "" , 
        double loadSec = -1 , 
        long game = -1 , 
        long fcnt = 0 ,
        long ftotal = 0 ,
        string scene = "" ,
        string group = ""
        )
    {
        // Logs every argument before the SDK check, so ad flow shows in the console even before
        // Init.
        CLog.Log(
            string.Format( "CollectAdInfo e : [{0}] source : [{1}] unit : [{2}] r : [{3}] loadSec : [{4}] game : [{5}] fcnt : [{6}] ftotal : [{7}] scene : [{8}] group : [{9}]" ,
            strEvent,
            source , unit , reason ,
            loadSec , game , fcnt , ftotal , scene , group )
        );
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "source" , source );
            _dictParams.Add( "unit" , unit );
            // This compares against string.Empty rather than using IsNullOrEmpty, so a null reason
            // passes the test and is added with a null value.
            if ( reason != string.Empty )
            {
                _dictParams.Add( "reason" , reason );
            }
            if ( loadSec != -1 )
            {
                _dictParams.Add( "load_sec" , loadSec );
            }
            if ( game != -1 )
            {
                // The numeric game argument goes out under the key game_name.
                _dictParams.Add( "game_name" , game );
            }
            if ( fcnt != 0 )
            {
                _dictParams.Add( "fcnt" , fcnt );
            }
            if ( ftotal != 0 )
            {
                _dictParams.Add( "ftotal" , ftotal );
            }
            if ( !string.IsNullOrEmpty( scene ) )
            {
                _dictParams.Add( "scene" , scene );
            }
            if ( !string.IsNullOrEmpty( group ) )
            {
                _dictParams.Add( "group" , group );
            }
            _sdk.SendAnalyticsEvent( strEvent , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Reports a jigsaw unlock bought with coins; unlock_jigsawtype is 2 for a daily picture and 1
    /// otherwise. Only non-daily purchases add the selection context from GameSltInfo and then post
    /// a buy record through PostBuyInfo.
    /// </summary>
    public static void CollectBuyJigsaw( int packId , int coin , bool isDaily )
    {
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "unlock_jigsawid" , packId );
            _dictParams.Add( "buy_coin" , coin );
            _dictParams.Add ( "unlock_jigsawtype" , isDaily ? 2 : 1 );
            // These fields read the current GameSltInfo selection, not packId, so they describe
            // whatever picture is selected at call time.
            if ( !isDaily )
            {
                _dictParams.Add( "jigsaw_pack" , GameSltInfo.CurSltPackId );
                _dictParams.Add( "screen_name" , GameSltInfo.CurScreenName );
                _dictParams.Add( "screen_position" , GameSltInfo.CurPictureScreenPos );
                _dictParams.Add( "jigsaw_position" , GameSltInfo.pictureIdx );
                _dictParams.Add( "picture_freeornot" , (int)GameDataUtil.FetchStaticSaleType( GameSltInfo.CurSltPictureInfo ) );
            }
            _sdk.SendAnalyticsEvent( "BUY_JIGSAW" , _dictParams );
            // PostBuyInfo sits inside the try after the send, so if building or sending the event
            // throws, no buy record is posted.
            if ( !isDaily )
            {
                PostBuyInfo( packId );
            }
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Uses the same daily/non-daily split as the buy event. complete_rotate is 1 or 0, and
    /// complete_time is the float seconds passed in.
    /// </summary>
    public static void CollectGameComplete( int pictureId , int piece , bool rotated , float totalSec , int coin , bool isDaily )
    {
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "complete_jigsawid" , pictureId );
            _dictParams.Add( "complete_piece" , piece );
            _dictParams.Add( "complete_rotate" , rotated ? 1 : 0 );
            _dictParams.Add( "complete_time" , totalSec );
            _dictParams.Add( "complete_coin" , coin );
            _dictParams.Add ( "complete_jigsawtype" , isDaily ? 2 : 1 );
            if ( !isDaily )
            {
                _dictParams.Add( "jigsaw_pack" , GameSltInfo.CurSltPackId );
                _dictParams.Add( "screen_name" , GameSltInfo.CurScreenName );
                _dictParams.Add( "screen_position" , GameSltInfo.CurPictureScreenPos );
                _dictParams.Add( "jigsaw_position" , GameSltInfo.pictureIdx );
                _dictParams.Add( "picture_freeornot" , (int)GameDataUtil.FetchStaticSaleType( GameSltInfo.CurSltPictureInfo ) );
            }
            _sdk.SendAnalyticsEvent( "COMPLETE_JIGSAW" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Sends the bare event name with a null parameter dictionary, so the shared dictionary is left
    /// as it was.
    /// </summary>
    public static void CollectEvent( string strEvent )
    {
        if ( _sdk == null ) return;

        try
        {
            _sdk.SendAnalyticsEvent( strEvent , null );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }


    /// <summary>
    /// Coin amounts from ads go out as single-key events; this one uses the game-end ad key, and
    /// CollectCoinAd uses the coin icon key.
    /// </summary>
    public static void CollectGameEndAd( int coin )
    {
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "complete_ad_money" , coin );
            _sdk.SendAnalyticsEvent( "COMPLETE_AD_COIN" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    public static void CollectCoinAd( int coin )
    {
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "coinicon_ad_money" , coin );
            _sdk.SendAnalyticsEvent( "COINICON_AD_COIN" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }


    /// <summary>
    /// The source goes out as the COIN_IN integer value, so renumbering that enum changes the
    /// reported source codes.
    /// </summary>
    public static void CollectCoinIn( int cnt , COIN_IN ch )
    {
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "output_source" , (int)ch );
            _dictParams.Add( "output_coins" , cnt );
            _sdk.SendAnalyticsEvent( "COINS_OUTPUT" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Mirrors CollectCoinIn for spending, keyed by the COIN_OUT integer value.
    /// </summary>
    public static void CollectCoinOut( int cnt , COIN_OUT ch )
    {
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "consume_usage" , (int)ch );
            _dictParams.Add( "consume_coins" , cnt );
            _sdk.SendAnalyticsEvent( "COINS_CONSUME" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }


    /// <summary>
    /// Flags use 1/0 for rotate and continue but 2/1 for daily. themeId defaults to 0 and is always
    /// sent. The START_JIGSAW log line comes after the send inside the try, so it appears only when
    /// sending did not throw.
    /// </summary>
    public static void CollectStartJigsaw( int pictureId , int piece , bool rotated , bool isContinue , bool isDaily , int packId , int themeId = 0 )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "start_jigsawtype" , isDaily ? 2 : 1 );
            _dictParams.Add( "start_jigsawid" , pictureId );
            _dictParams.Add( "start_packid" , packId );
            _dictParams.Add( "start_themeid" , themeId );
            _dictParams.Add( "start_piece" , piece );
            _dictParams.Add( "start_rotate" , rotated ? 1 : 0 );
            _dictParams.Add( "start_continue" , isContinue ? 1 : 0 );
            if ( !isDaily )
            {
                _dictParams.Add( "jigsaw_pack" , GameSltInfo.CurSltPackId );
                _dictParams.Add( "screen_name" , GameSltInfo.CurScreenName );
                _dictParams.Add( "screen_position" , GameSltInfo.CurPictureScreenPos );
                _dictParams.Add( "jigsaw_position" , GameSltInfo.pictureIdx );
                _dictParams.Add( "picture_freeornot" , (int)GameDataUtil.FetchStaticSaleType( GameSltInfo.CurSltPictureInfo ) );
            }
            _sdk.SendAnalyticsEvent( "START_JIGSAW" , _dictParams );
            CLog.Log( string.Format( "START_JIGSAW {0} {1} {2}" , themeId , packId , pictureId ) );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// 图片下载事件
    /// </summary>
    /// <param name="bytes">文件总字节数</param>
    /// <param name="time">文件耗费时间</param>
    public static void CollectDownloadInfo( int pictureId , string md5 , int bytes , float time , bool isOK )
    {
        // download_status is 1 on success and 0 on failure; the md5 string, byte count and time
        // are forwarded unchanged.
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "download_jigsawid" , pictureId );
            _dictParams.Add( "download_jigsawmd5" , md5 );
            _dictParams.Add( "download_bytes" , bytes );
            _dictParams.Add( "download_time" , time );
            _dictParams.Add( "download_status" , isOK ? 1 : 0 );
            _sdk.SendAnalyticsEvent( "DOWNLOAD_JIGSAW" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }


    /// <summary>
    /// picture_freeornot and the screen fields come from the current GameSltInfo selection, while
    /// id, theme, pack and pos come from the arguments. picture_enoughmoney is 2 when isEnough is
    /// true and 1 otherwise. picture_isunlockwindow is the reverse, 1 when true and 2 otherwise.
    /// picture_decision is the PICTURE_SLT_DES integer.
    /// </summary>
    public static void OnPictureSelect( int id, int theme = 0, int pack = 0 , int pos = 0 , bool isFree = false , bool isEnough = false , PICTURE_SLT_DES decision = PICTURE_SLT_DES.NONE, bool isunlockwin = false )
    {
        // Logged before the SDK check, so selections show in the console even without Init.
        CLog.Log( string.Format( "PICTURE_SELECT 图片 {0} 操作 {1} 主题： {2} 包：{3}" , id , decision , theme , pack ) );
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "picture_id" , id );
            _dictParams.Add( "Picture_theme" , theme );
            _dictParams.Add( "Picture_pack" , pack );
            _dictParams.Add( "picture_position" , pos );
            _dictParams.Add( "picture_freeornot" , (int)GameDataUtil.FetchStaticSaleType( GameSltInfo.CurSltPictureInfo ) );
            _dictParams.Add( "picture_enoughmoney" , isEnough ? 2 : 1 );
            _dictParams.Add( "picture_decision" , (int)decision );
            _dictParams.Add( "picture_isunlockwindow" , isunlockwin ? 1 : 2 );
            _dictParams.Add( "screen_name" , GameSltInfo.CurScreenName );
            _dictParams.Add( "screen_position" , GameSltInfo.CurPictureScreenPos );
            _sdk.SendAnalyticsEvent( "PICTURE_SELECT" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// The event goes out under the name PUZZLE_LIKE while the log line says PICTURE_LIKE. The free
    /// flag comes from the current GameSltInfo selection.
    /// </summary>
    public static void OnPictureLike( int id, int theme = 0, int pack = 0 , int pos = 0 , bool isFree = false )
    {
        CLog.Log( string.Format( "PICTURE_LIKE 图片 {0} 免费 {1} 主题： {2} 包：{3}" , id , isFree , theme , pack ) );
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "picture_id" , id );
            _dictParams.Add( "Picture_theme" , theme );
            _dictParams.Add( "Picture_pack" , pack );
            _dictParams.Add( "picture_position" , pos );
            _dictParams.Add( "screen_name" , GameSltInfo.CurScreenName );
            _dictParams.Add( "screen_position" , GameSltInfo.CurPictureScreenPos );
            _dictParams.Add( "picture_freeornot" , (int)GameDataUtil.FetchStaticSaleType( GameSltInfo.CurSltPictureInfo ) );
            _sdk.SendAnalyticsEvent( "PUZZLE_LIKE" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// spin_type is 1 in game and 2 otherwise; spin_pieces is the PIECE_CNT integer value.
    /// </summary>
    public static void CollectSpinTG( bool isInGame , PIECE_CNT cnt )
    {
        CLog.Log( string.Format( "LUCKY_SPIN_TRIGGER {0} {1}" , isInGame , cnt ) );
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "spin_type" , isInGame ? 1 : 2 );
            _dictParams.Add( "spin_pieces" , (int)cnt );
            _sdk.SendAnalyticsEvent( "LUCKY_SPIN_TRIGGER" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Uses the same encoding as the trigger event, plus the reward amount rwd.
    /// </summary>
    public static void CollectSpinUse( bool isInGame , PIECE_CNT cnt , int rwd )
    {
        CLog.Log( string.Format( "LUCKY_SPIN_USE {0} {1}" , rwd , cnt ) );
        if ( _sdk == null ) return;

        try
        {
            _dictParams.Clear();
            _dictParams.Add( "spin_type" , isInGame ? 1 : 2 );
            _dictParams.Add( "spin_pieces" , (int)cnt );
            _dictParams.Add( "spin_reward" , rwd );
            _sdk.SendAnalyticsEvent( "LUCKY_SPIN_USE" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    //package_id package_theme package_position screen_name screen_position
    public static void CollectPackSlt( int pack , int theme , int idxInPack , string sName , int sPos )
    {
        // Pack selection and pack impression send identical keys and differ only in event name.
        CLog.Log( string.Format( "PACKAGE_SELECT {0} {1} {2} {3} {4}" , pack , theme , idxInPack , sName , sPos ) );
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "package_id" , pack );
            _dictParams.Add( "package_theme" , theme );
            _dictParams.Add( "package_position" , idxInPack );
            _dictParams.Add( "screen_name" , sName );
            _dictParams.Add( "screen_position" , sPos );
            _sdk.SendAnalyticsEvent( "PACKAGE_SELECT" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    public static void CollectPackImpression( int pack , int theme , int idxInPack , string sName , int sPos )
    {
        CLog.Log( string.Format( "PACKAGE_IMPRESSION {0} {1} {2} {3} {4}" , pack , theme , idxInPack , sName , sPos ) );
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "package_id" , pack );
            _dictParams.Add( "package_theme" , theme );
            _dictParams.Add( "package_position" , idxInPack );
            _dictParams.Add( "screen_name" , sName );
            _dictParams.Add( "screen_position" , sPos );
            _sdk.SendAnalyticsEvent( "PACKAGE_IMPRESSION" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// picture_freeornot is taken from the info argument here rather than the current selection.
    /// purchased is 2 when GameDataUtil.HasAchievePicture returns true for the picture, else 1.
    /// </summary>
    public static void CollectPictureImpression( int picture , int theme , int pack , int idxInPack , string sName , int sPos , PictureInfo info )
    {
        CLog.Log( string.Format( "PICTURE_IMPRESSION {0} {1} {2} {3} {4} {5}" , picture , theme , pack , idxInPack , sName , sPos ) );
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "picture_id" , picture );
            _dictParams.Add( "picture_theme" , theme );
            _dictParams.Add( "picture_pack" , pack );
            _dictParams.Add( "picture_position" , idxInPack );
            _dictParams.Add( "screen_name" , sName );
            _dictParams.Add( "screen_position" , sPos );
            _dictParams.Add( "picture_freeornot" , (int)GameDataUtil.FetchStaticSaleType( info ) );
            _dictParams.Add( "purchased" , GameDataUtil.HasAchievePicture( picture ) ? 2 : 1 );
            _sdk.SendAnalyticsEvent( "PICTURE_IMPRESSION" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }


    /// <summary>
    /// The deep-link URL is sent as the source value, and the console log runs even without the
    /// SDK.
    /// </summary>
    public static void CollectFbDeepLink( string url )
    {
        CLog.Log( string.Format( "FROM_AD {0} " , url ) );
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "source" , url );
            _sdk.SendAnalyticsEvent( "FROM_AD" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Sends the same single source key as CollectFbDeepLink under a different event name, with no
    /// console log.
    /// </summary>
    public static void CollectAppsFlyerDeepLink( string url )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "source" , url );
            _sdk.SendAnalyticsEvent( "APPS_FLYER_TEST" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// ui_section is the enum member's name as a string, not its number. The default id of -1
    /// leaves out ui_section_id.
    /// </summary>
    public static void OnUIClick( UI_CLICK_NAME name , int id = -1 )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "ui_section" , name.ToString() );
            if ( id != -1 )
            {
                _dictParams.Add( "ui_section_id" , id );
            }
            _sdk.SendAnalyticsEvent( "UI_CLICKS" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// button_type is the VIDEO_BTN_CLICK integer value.
    /// </summary>
    public static void OnVideoBtnClick( VIDEO_BTN_CLICK type )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "button_type" , (int)type );
            _sdk.SendAnalyticsEvent( "VIDEO_BUTTON_CLICK" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// opType is forwarded unchanged as the type key.
    /// </summary>
    public static void OnDailyFreePicture( int pictureId , int opType )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "type" , opType );
            _dictParams.Add( "pictureId" , pictureId );
            _sdk.SendAnalyticsEvent( "DAILY_FREE_PICTURE" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    public static void OnCodeException( string log )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "clog" , log );
            _sdk.SendAnalyticsEvent( "CODE_EXCEPTION" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    public static void OnRate( int star )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "rate_star" , star );
            _sdk.SendAnalyticsEvent( "RATE" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Reads _lastVipOpenTypeCache, so the reported open type is whatever the last OnSubOp call
    /// set, or NONE if none has run. With useUMeng, the type and free flag are joined into one
    /// subInfo string: open type 3 with a free trial gives "3_1", and without one gives "3_2".
    /// Otherwise they go as separate keys.
    /// </summary>
    public static void OnSubNew( int rank , bool isFree )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            if (useUMeng)
            {
                _dictParams.Add( "vip_rank" , rank );
                string str = string.Format("{0}_{1}", (int)_lastVipOpenTypeCache, isFree ? 1 : 2);
                _dictParams.Add("subInfo", str);
                
            }
            else
            {
                _dictParams.Add( "vip_rank" , rank );
                _dictParams.Add( "vip_freetrail" , isFree ? 1 : 2 );
                _dictParams.Add( "open_type" , (int)_lastVipOpenTypeCache );
            }
            _sdk.SendAnalyticsEvent( "VIP_SUBSCRIPTION_NEW" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Sends the same keys as the non-useUMeng path of OnSubNew and has no useUMeng variant.
    /// </summary>
    public static void OnSubRenew( int rank , bool isFree )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "vip_rank" , rank );
            _dictParams.Add( "vip_freetrail" , isFree ? 1 : 2 );
            _dictParams.Add( "open_type" , (int)_lastVipOpenTypeCache );
            _sdk.SendAnalyticsEvent( "VIP_SUBSCRIPTION_RENEW" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }
    /// <summary>
    /// Carries no open type; isFree and isCancel use 1 for true and 2 for false.
    /// </summary>
    public static void OnSubExpired( int rank , bool isFree , bool isCancel )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "vip_rank" , rank );
            _dictParams.Add( "vip_freetrail" , isFree ? 1 : 2 );
            _dictParams.Add( "vip_is_cancel" , isCancel ? 1 : 2 );
            _sdk.SendAnalyticsEvent( "VIP_SUBSCRIPTION_EXPIRED" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }


    /// <summary>
    /// Unlike the other subscription events, the flags here are the strings "1" and "0". The date
    /// and period strings are forwarded as given.
    /// </summary>
    public static void OnSubReport(string productId , bool isExpired , string expireDate , bool isFree , string freePeriod , bool isCancel )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "productId" , productId );
            _dictParams.Add( "isExpired" , isExpired ? "1" : "0" );
            _dictParams.Add( "expireDate" , expireDate );
            _dictParams.Add ( "isFree" , isFree ? "1" : "0" );
            _dictParams.Add ( "freePeriod" , freePeriod );
            _dictParams.Add ( "isCancel" , isCancel ? "1" : "0"  );         
            _sdk.SendAnalyticsEvent( "TEST_VIP_SUBSCRIPTION_REPORT" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }
    /// <summary>
    /// iap_rank is the IAP_COIN_TYPE integer value, and IAP_COINS is one of the names in
    /// LST_APPS_FLYER.
    /// </summary>
    public static void OnIapCoin( IAP_COIN_TYPE type , int coinCnt )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "iap_rank" , (int)type );
            _dictParams.Add( "iap_coins" , coinCnt );
            _sdk.SendAnalyticsEvent( "IAP_COINS" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// Written only by OnSubOp and read by OnSubNew and OnSubRenew; it starts as NONE.
    /// </summary>
    private static SUB_OP_TYPE _lastVipOpenTypeCache = SUB_OP_TYPE.NONE;
    public static void OnSubOp( int op , SUB_OP_TYPE type )
    {
        // Cached before the SDK check, so the type is remembered even when no event is sent.
        _lastVipOpenTypeCache = type;
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            if ( useUMeng )
            {
                // For example, type 2 with op 5 gives subInfo "2_5".
                string str = string.Format("{0}_{1}" , (int)type , op );
                _dictParams.Add("subInfo", str);
            }
            else
            {
                _dictParams.Add( "type" , (int)type );
                _dictParams.Add( "operation" , op );
            }
            _sdk.SendAnalyticsEvent( "VIP_SUBSCRIPTION_OPERATION" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }


    public static void OnSignIn( int type )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "type" , type );
            _sdk.SendAnalyticsEvent( "DAILY_LOGIN" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// button_type is 1 when clt is true and 2 otherwise.
    /// </summary>
    public static void OnCollectOp( bool clt , int pictureId )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "button_type" , clt ? 1 : 2 );
            _dictParams.Add( "picture_id" , pictureId );
            _sdk.SendAnalyticsEvent( "COLLECT_BUTTON_CLICK" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// source is 2 when fromNt is true and 1 otherwise; message_id is sent either way.
    /// </summary>
    public static void OnAppStart( bool fromNt , int ntId )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            _dictParams.Add( "source" , fromNt ? 2 : 1 );
            _dictParams.Add( "message_id" , ntId );
            _sdk.SendAnalyticsEvent( "APP_START" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }

    /// <summary>
    /// A null or empty filter sends only type 1. A non-empty filter sends type 2 with from, filter
    /// and orient.
    /// </summary>
    public static void OnCustomPictureEditorOp( int fromId , string nameFilter = "" , ORIENT orient = ORIENT.UP )
    {
        if ( _sdk == null ) return;
        try
        {
            _dictParams.Clear();
            if ( string.IsNullOrEmpty( nameFilter ) )
            {
                _dictParams.Add( "type" , 1 );
            }
            else
            {
                _dictParams.Add( "type" , 2 );
                // from is 1 only when fromId equals VirtualPictureId.PICTURE_CAMERA, else 2.
                _dictParams.Add( "from" , fromId == VirtualPictureId.PICTURE_CAMERA ? 1 : 2 );
                _dictParams.Add( "filter" , nameFilter );
                // Adds one to the enum's integer, so a member with value 0 is sent as 1.
                _dictParams.Add( "orient" , (int)orient + 1 );
            }
            _sdk.SendAnalyticsEvent( "CUSTOM_PICTURE_EDITOR" , _dictParams );
        }
        catch ( Exception e )
        {
            Debug.LogError( e );
        }
    }



    /// <summary>
    /// Posts a buy record for one picture unless uid is null or empty or isTest is true. uid and
    /// the token are URL-escaped, and a null token becomes an empty string. The token is read
    /// through ThirdSDK.inst directly, not the cached _sdk. The request runs as a coroutine on
    /// Core.inst.
    /// </summary>
    public static void PostBuyInfo( int pictureId )
    {
        if ( string.IsNullOrEmpty( uid ) || isTest ) return;
        string token = ThirdSDK.inst.GetUserToken();
        string url = "https://api.example/log/buy_picture?uid={0}&pids={1}&access_token={2}";
        string _url = string.Format( url , Uri.EscapeDataString( uid ) , pictureId , Uri.EscapeDataString( token ?? string.Empty ) );
        Core.inst.StartCoroutine( SendPost( _url ) );

    }

    public static void PostLikeInfo( int pictureId )
    {
    }

    /// <summary>
    /// Yields until the WWW request finishes, logs either the error or the response text, then
    /// disposes the request.
    /// </summary>
    private static IEnumerator SendPost( string _url )
    {
        WWW postData = new WWW( _url );
        yield return postData;
        if ( postData.error != null )
        {
            CLog.Log( "SendPost fail " + postData.error );
        }
        else
        {
            CLog.Log( "SendPost ok " + postData.text );
        }
        postData.Dispose();
    }


    /// <summary>
    /// Event names accepted by NeedSend2AppsFlyer; matching is exact and case-sensitive.
    /// </summary>
    private static List<string> LST_APPS_FLYER = new List<string>()
    {
        "VIP_SUBSCRIPTION_NEW",
        "VIP_SUBSCRIPTION_EXPIRED",
        "VIP_SUBSCRIPTION_RENEW",
        "IAP_COINS"
    };

    /// <summary>
    /// Chooses between the packed subInfo string and separate keys in OnSubNew and OnSubOp.
    /// </summary>
    public static bool useUMeng;

    /// <summary>
    /// Returns true only for names found in LST_APPS_FLYER, using a linear IndexOf over its four
    /// entries.
    /// </summary>
    private static bool NeedSend2AppsFlyer( string name )
    {
        return LST_APPS_FLYER.IndexOf( name ) != -1;
    }

    /// <summary>
    /// Read by PostBuyInfo; while it is null or empty, no buy record is posted.
    /// </summary>
    public static string uid;
}
/// <summary>
/// Marked Serializable so serializers can write its two public int fields.
/// </summary>
[Serializable]
public class UMSubInfo
{
    public int type;

    public int op;
}
