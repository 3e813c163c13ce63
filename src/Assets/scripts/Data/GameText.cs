/// <summary>
/// Supplies player-facing text as read-only properties whose getters pass a fixed Chinese source
/// string through the language model's code-text translation. Translation runs on every read and
/// nothing is cached, so each property reflects whichever language is active at that moment. The
/// source string is the only thing passed to the translation call, so editing its wording changes
/// what gets translated. Strings with {n} markers are format templates, and bracketed tags such as
/// [color] and [br] are inline markup kept inside the translatable text.
/// </summary>
public static class GameText
{
    public static string @_(string text)
    {
        return LangueModel.inst.TransCodeText(text);
    }

    /// <summary>
    /// Same shape as _, but forwards to TransTemplateText instead.
    /// </summary>
    public static string __(string text)
    {
        return LangueModel.inst.TransTemplateText(text);
    }

    public static string TIPS_0 { get { return _("下载失败，请稍后再试。"); } }
    /// <summary>
    /// Takes two arguments: 3 and 10 produce the prefix '3/10'.
    /// </summary>
    public static string TIPS_1 { get { return _("{0}/{1} 解锁"); } }
    public static string TIPS_2 { get { return _("张数：{0}"); } }
    public static string TIPS_3 { get { return _("我的拼图"); } }
    public static string TIPS_4 { get { return _("数据加载失败"); } }
    public static string TIPS_5 { get { return _("金币不足"); } }
    public static string TIPS_6 { get { return _("购买成功，已添加到我的拼图。"); } }
    public static string TIPS_7 { get { return _("每日拼图数据加载失败"); } }
    public static string TIPS_8 { get { return _("推荐包数据加载失败"); } }
    public static string TIPS_9 { get { return _("花费{0}金币解锁此拼图包？"); } }
    public static string TIPS_10 { get { return _("语言将在应用重启后生效，是否立即重启？"); } }
    /// <summary>
    /// The color tag wraps only the {0} amount, so the inserted number is coloured while the rest
    /// of the sentence is not.
    /// </summary>
    public static string TIPS_11 { get { return _("是否花费[color=#fdd102]{0}[/color]金币解锁拼图？"); } }
    public static string TIPS_12 { get { return _("当前金币：{0}"); } }
    public static string TIPS_13 { get { return _("金币不足[color=#fa5b46]{0}[/color],是否观看视频解锁？"); } }
    public static string TIPS_14 { get { return _("请检查你的网络连接并重试"); } }
    public static string TIPS_15 { get { return _("完成的拼图"); } }
    public static string TIPS_16 { get { return _("编辑推荐"); } }
    public static string TIPS_17 { get { return _("日期未到不能查看"); } }
    public static string TIPS_18 { get { return _("今日VIP免费解锁数{0}/{1}"); } }
    /// <summary>
    /// Indices run from {1} to {3} with no {0}, yet string.Format still needs at least four
    /// arguments, because every index must be below the argument count.
    /// </summary>
    public static string TIPS_19 { get { return _("订阅之后，您将立即获得无需解锁即可进行游戏，并去除广告的特权。[br][/br]您能够根据价格和时长选择订购方案。价格为每周{1}，每月{2}，每年{3},或者其他货币同等价格。[br][/br]请在自动续订前24小时前取消自动续订，否则将自动续订，并从账户扣除续订费。[br][/br][color=#FFFFFF]"); } }
    public static string TIPS_20 { get { return _("您已激活VIP订阅"); } }
    public static string TIPS_21 { get { return _("已加入我的拼图"); } }
    public static string TIPS_22 { get { return _("当前网络不可用，请检查后重试。"); } }
    public static string TIPS_23 { get { return _("还差{0}金币即可解锁"); } }
    public static string TIPS_25 { get { return _("进行中拼图"); } }
    public static string TIPS_26 { get { return _("免费拼图"); } }
    public static string TIPS_27 { get { return _("最新拼图"); } }
    /// <summary>
    /// Same source string as TIPS_16 and COMMON_7, so all three return identical text.
    /// </summary>
    public static string TIPS_28 { get { return _("编辑推荐"); } }
    public static string TIPS_29 { get { return _("已完成的图"); } }
    public static string TIPS_30 { get { return _("加载超时，请检查后重试。"); } }
    public static string TIPS_31 { get { return _("拼图资源下载失败，请检查后重试。"); } }
    public static string TIPS_32 { get { return _("VIP"); } }
    public static string TIPS_33 { get { return _("{0}天免费试用"); } }
    public static string TIPS_34 { get { return _("订阅"); } }
    /// <summary>
    /// {2} appears before {0} and {1}; arguments are matched by index, not by position in the text,
    /// so three are needed.
    /// </summary>
    public static string TIPS_35 { get { return _("{2}天内随时取消，之后按{0}/{1}自动续订"); } }
    public static string TIPS_36 { get { return _("进行周订阅，到期后{0}/{1}自动续订"); } }
    /// <summary>
    /// Besides [br] and [color], the [url=policy] tag carries the identifier policy rather than an
    /// address.
    /// </summary>
    public static string TIPS_37 { get { return _("订阅之后，您将立即获得无需解锁即可进行游戏，并去除广告的特权。[br][/br][br][/br]您能够根据价格和时长选择订购方案。价格为每周{1}，每月{2}，每年{3},或者其他货币同等价格。[br][/br][br][/br]在确认购买时，将向iTunes账户收取费用。请在当前订阅期结束前至少24小时关闭自动续订，否则订阅将自动续订。[br][/br]您可以通过iTunes账户的订阅设置随时取消订阅。为了避免被收取费用，请务必在订阅结束前24小时完成。[br][/br][br][/br]如果取消订阅，您会失去所有上述描述的特权。所有已下载的付费礼包都将被暂时阻止。您将能通过续订或购买单独的拼图礼包随时解锁它们。[br][/br][br][/br]在试用情况下，免费试用期（如果提供）的任何未用部分将在用户购买对该出版物的订阅后作废。[br][/br][br][/br]付款在确认购买后计入iTunes账户。订阅按照与原套装相同的价格和订期自动续期，除非自动续订在当前订期结束前至少24小时关闭。将在当前订期结束前24小时内确认续订费并从账户扣除[br][/br][br][/br][color=#FFFFFF][url=policy]隐私政策和使用条款[/url][/color]"); } }
    public static string TIPS_38 { get { return _("广告免费"); } }
    public static string TIPS_39 { get { return _("进行月订阅，到期后{0}/{1}自动续订"); } }
    public static string TIPS_40 { get { return _("进行年订阅，到期后{0}/{1}自动续订"); } }
    public static string TIPS_41 { get { return _("再看一次获得30金币"); } }
    public static string TIPS_42 { get { return _("再看一次立即解锁"); } }
    public static string TIPS_43 { get { return _("您当前已经是VIP，所有拼图无需解锁+无广告。"); } }
    public static string TIPS_44 { get { return _("[color=#d7cc3c,#c69851]尊贵的VIP用户[/color]"); } }
    public static string TIPS_45 { get { return _("点击打开图包"); } }
    public static string TIPS_46 { get { return _("点击图片开始游戏"); } }
    public static string TIPS_47 { get { return _("点击开始游戏"); } }
    public static string TIPS_48 { get { return _("广告载入中，请稍后再试。"); } }
    public static string TIPS_49 { get { return _("猜你喜欢"); } }
    /// <summary>
    /// MM and dd are .NET custom date specifiers for two-digit month and day, so a translation used
    /// as a format pattern has to keep them.
    /// </summary>
    public static string TIPS_50 { get { return _("MM月dd日"); } }

    public static string TIPS_51 { get { return _("已添加至【我的收藏】"); } }
    public static string TIPS_52 { get { return _("我的收藏"); } }
    /// <summary>
    /// {0} sits mid-sentence, between the prompt and the words that follow it.
    /// </summary>
    public static string TIPS_53 { get { return _("您还没有收藏中的拼图[br][/br]点击拼图下方的 {0} 加入收藏"); } }
    public static string TIPS_54 { get { return _("购买剩余[color=#d5b05b]{0}[/color]张图"); } }
    public static string TIPS_55 { get { return _("数据异常，请稍后再试"); } }

    public static string TIPS_61 { get { return _("无法保存图片，请在系统设置中开启照片读取和写入权限后再尝试保存。"); } }
    public static string TIPS_62 { get { return _("已保存至相册中"); } }
    public static string TIPS_63 { get { return _("无法选取图片，请在系统设置中开启照片读取和写入权限后再尝试保存。"); } }
    public static string TIPS_64 { get { return _("相册占用中，请稍后再试。"); } }
    public static string TIPS_65 { get { return _("选择图片生成拼图"); } }
    public static string TIPS_66 { get { return _("我的照片"); } }
    public static string TIPS_67 { get { return _("删除选中图片"); } }
    public static string TIPS_68 { get { return _("相机占用中，请稍后再试。"); } }
    public static string TIPS_69 { get { return _("前往系统设置开启相机权限"); } }

    public static string TIPS_70 { get { return _("普通"); } }
    public static string TIPS_71 { get { return _("拍摄"); } }
    public static string TIPS_72 { get { return _("从相册选取"); } }
    public static string TIPS_73 { get { return _("拼图创建成功"); } }
    public static string TIPS_74 { get { return _("当前无可观看视频，成为VIP无限畅玩任意块数的拼图吧!");} }
    public static string TIPS_77 { get { return _("免费试用{0}天"); } }
    /// <summary>
    /// Like TIPS_19 it skips lower indices; {3} again means four arguments.
    /// </summary>
    public static string TIPS_78 { get { return _("订阅之后，您将立即获得无需解锁即可进行游戏，并去除广告的特权。[br][/br]您能够根据价格和时长选择订购方案。每月{2}，每年{3},或者其他货币同等价格。[br][/br]请在自动续订前24小时前取消自动续订，否则将自动续订，并从账户扣除续订费。[br][/br][color=#FFFFFF]"); } }
    public static string STORE_TEXT_1 { get { return _("支付失败！错误代码{0}"); } }
    public static string STORE_TEXT_2 { get { return _("当前无法订阅，请检查网络设置或重启您的应用！"); } }
    public static string STORE_TEXT_3 { get { return _("您已订阅，本次订阅到期时间{0}！"); } }
    public static string STORE_TEXT_4 { get { return _("订阅成功！"); } }

    // x days
    public static string COMMON_1 { get { return _("[color=#ffffff,#bdaae8]第{0}天[/color]"); } }
    public static string COMMON_7 { get { return _("编辑推荐"); } }
    /// <summary>
    /// English source text goes through the same translation call as the Chinese entries.
    /// </summary>
    public static string COMMON_15 { get { return _("---Please don't delete the important info below!---"); } }
    public static string COMMON_16 { get { return _("已经连续签到{0}天"); } }

    /// <summary>
    ///  Translate_ins 日期单位
    /// </summary>
    public static string TIME_0 { get { return _("周"); } }
    /// <summary>
    /// Together with TIME_0, these give the unit words for week, month and year.
    /// </summary>
    public static string TIME_1 { get { return _("月"); } }
    public static string TIME_2 { get { return _("年"); } }
    /// <summary>
    ///  Translate_ins 消息推送内容
    /// </summary>
    public static string NOTIFY_0 { get { return _("我们为您挑选了一些专属于您的图片，来看看吧！{0}"); } }
}
