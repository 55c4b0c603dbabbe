namespace PDF
{
    /// <summary>
    /// AnnotationBorderStyle - Determines the border style
    /// </summary>
    public enum AnnotationBorderStyle
    {
        ///<summary>Solid Line</summary>   
        Solid = 0,

        ///<summary>Dashed Line</summary>   
        Dashed = 1,
        
        ///<summary>Beveled</summary>     
        Beveled = 2,
        
        ///<summary>Inset</summary>      
        Inset = 3,

        ///<summary>underline</summary>   
        Underline = 4
    };

    /// <summary>
    /// Flags that specify characteristics of an annotation.
    /// </summary>
    public enum AnnotationFlags
    {
        /// <summary>If set, do not display the annotation if it does not belong to one of the standard
        /// annotation types and no annotation handler is available. </summary>
        Invisible = 1,

        /// <summary>If set, do not display the annotation or print it or allow it to respond to mouse clicks. </summary>
        Hidden = 2,

        /// <summary> If set, print the annotation when the page is printed. </summary>
        Print=4,

        /// <summary>If set, do not scale the annotation's appearance to match the magnification of the page.</summary>
        NoZoom = 8,

        /// <summary>If set, do not rotate the annotation's appearance to match the rotation of the page.</summary>
        NoRotate = 16,

        /// <summary>If set, do not display the annotation on the screen or allow it to respond to mouse clicks. </summary>
        NoView = 32,

        /// <summary>If set, do not allow the annotation to be deleted or its properties (including 
        /// position and size) to be modified by the user. </summary>
        ReadOnly = 64,	

        /// <summary>
        /// Location of annotation may not be changed within the viewer. If set, 
        /// ignore any attempt to modify the annotation’s location on the page.  See also LockedContents
        /// </summary>
        Locked = 128,

        /// <summary>
        /// If set, invert the interpretation of the NoView flag for ToolBtns.  
        /// Useful for toggling between showing and hiding and annotation during printing.
        /// </summary>
        ToggleNoView = 256,
        
        /// <summary>
        /// If set, do not allow the contents of the annotation to be modified by the user.
        /// </summary>
        LockedContents = 512
    }
    /// <summary>
    /// Determines text justification of the annotation
    /// </summary>
    public enum AnnotationJustification
    {
        ///<summary>Left justified</summary>   
        Left = 0,

        ///<summary>Centered</summary>      
        Centered = 1,

        ///<summary>Right justified</summary>      
        Right = 2
    }
}
