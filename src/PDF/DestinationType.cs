namespace PDF
{
    /// <summary>
    /// Type of the destination.
    /// </summary>
    public enum DestinationType
    {
        ///<summary>Undefined type of destinations</summary>
        Undefined = 0,

        ///<summary>Named Dest</summary>      
        Named = 1,

        ///<summary>XYZ Coordinates </summary>      
        //LeftValid, TopValid ZoomValid & Left, Top, Zoom 
        XYZ = 2,

        ///<summary>Fit </summary> 
        Fit = 3,                // No additional parameters

        ///<summary>FitH </summary>      
        //TopValid & Top
        FitH = 4,

        ///<summary>FitV </summary>      
        //LeftValid & OptLeft
        FitV = 5,

        ///<summary>FitR </summary> 
        //LeftValid, TopValid, RightValid, & BottomValid : Left, Right, Bottom, & Top
        FitR = 6,

        ///<summary>FitB Type </summary> 
        FitB = 7,

        ///<summary>FitBH </summary> 
        //TopValid & OptTopValid
        FitBH = 8,

        ///<summary>FitBV </summary> 
        //LeftValid & OptLeftValid
        FitBV = 9
    }
}
