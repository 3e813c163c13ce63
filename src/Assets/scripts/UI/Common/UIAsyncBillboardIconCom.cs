/*
 * Declares an empty class with no members.
 */
namespace UI.Common
{
    public class UIAsyncBillboardIconCom
    {
    }
}
