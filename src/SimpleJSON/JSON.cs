/*
 * Static shortcut that returns JSONNode.Parse's result for the string.
 */
namespace SimpleJSON
{
    public static class JSON 
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
