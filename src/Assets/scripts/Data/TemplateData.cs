/*
 * Loads each template text asset named in one list and passes its text to the parser at the same
 * index in a second list. It then calls back once every load has reported. The two lists are
 * paired by index, so a new template needs its name and its Init added at the same position.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static class TemplateData
{
    /********** static **********/
    public static string TEMPLATE_DIR = "Templates/";
    public static bool hasInit = false;
    /// 模板名称 控制读取哪部分的 初始化方法
    private static readonly List<string> _lstTemplateName = new List<string>
    {
        "AchieveTemplate",
        "PictureTransTemplate"
        };

    /// 初始化 模板 数据
    private static readonly List<Action<string>> _lstInitAction = new List<Action<string>>
    {
        AchieveTemplateData.Init,
        PictureTransTemplateData.Init
    };

    public static void LoadTemplates(Action onLoadComplete)
    {
        if (hasInit)
        {
            onLoadComplete();
            return;
        }

        // The flag is set before any load finishes, so a second call made during loading completes
        // at once, before the data is parsed.
        hasInit = true;
        int loadedCnt = 0;
        // With an empty list the loop never runs and onLoadComplete is never called.
        int templateCnt = _lstTemplateName.Count;
        for (int i = 0; i < templateCnt; i++)
        {
            string templateName = _lstTemplateName[i];
            Action<string> initAction = _lstInitAction[i];
            AssetManager.LoadResource<TextAsset>(TEMPLATE_DIR + templateName, (asset) =>
            {
                // The counter also counts a missing asset, so completion still fires. With two
                // templates, onLoadComplete runs when the second result arrives, in whichever
                // order they come.
                loadedCnt += 1;
                if (asset == null)
                {
                    Debug.LogWarning("@TemplateData un find template: " + templateName);
                }
                else
                    initAction(asset.text);

                if (loadedCnt == templateCnt)
                {
                    onLoadComplete();
                }
            }, true);
        }
    }
}
