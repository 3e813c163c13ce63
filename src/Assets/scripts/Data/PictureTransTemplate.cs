/// <summary>
/// Holds one template row: a numeric key plus a name and a description. Each string getter passes
/// the stored raw text through GameText.__ on every read, while the setters store the value
/// unchanged.
/// </summary>
public class PictureTransTemplate
{
    /********** property **********/
    //Property: nId
    public uint nId;    //主键

    //Property: szName
    private string  _szName;    //名称
    public string szName
    {
        get
        {
            return GameText.__(_szName);
        }
        set
        {
            _szName =  value;
        }
    }

    //Property: szDesc
    private string  _szDesc;    //描述
    public string szDesc
    {
        get
        {
            return GameText.__(_szDesc);
        }
        set
        {
            _szDesc =  value;
        }
    }    
}
