namespace PDF
{
    /// <summary>
    /// ActionName - enum that determines the normal actions
    /// </summary>
    public enum ActionName
    {
        ///<summary>Undefined action</summary>               

        Undefined = 0,

        ///<summary>The first page</summary>       
        FirstPage = 1,

        ///<summary>The previous page</summary>      
        PreviousPage = 2,

        ///<summary>The next page</summary>        
        NextPage = 3,

        ///<summary>The last page</summary>        
        LastPage = 4,

        ///<summary>Print the document</summary>      
        Print = 5,

        ///<summary>Not yet implemented. </summary>          
        SaveAs = 6,

        ///<summary>Not yet implemented.</summary>        
        Close = 7,
    }
}
