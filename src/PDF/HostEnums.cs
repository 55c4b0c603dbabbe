namespace PDF
{
    /// <summary>
    /// Indicates the type of icon to be used with the alert dialog box.    
    /// </summary>
    public enum AlertIcon
    {
        ///<summary>The icon is error</summary>   
        Error = 0,

        ///<summary>The icon is warning</summary>   
        Warning = 1,

        ///<summary>The icon is question</summary>   
        Question = 2,

        ///<summary>The icon is status</summary>   
        Status = 3
    }

    /// <summary>
    /// Types of buttons that can be displayed as part of an alert dialog box.
    /// </summary>
    public enum AlertType
    {
        ///<summary>Show a single 'OK' button.</summary>
        Ok=0,

        ///<summary>Show both an 'OK and 'Cancel' button.</summary>
        OkCancel=1,

        ///<summary>Show both a 'Yes' and 'No' button.</summary>
        YesNo=2,

        ///<summary>Show a 'Yes', 'No' and a 'Cancel' button.</summary>
        YesNoCancel=3
    }

    /// <summary>
    /// AlertResult - Indicates which pushbutton the user pressed to dismiss the alert dialog box.
    /// </summary>
    public enum AlertResult
    {
        ///<summary>The OK button was pushed.</summary>
        OK = 1,

        ///<summary>The Cancel button was pushed.</summary>
        Cancel = 2,

        ///<summary>The Yes button was pushed.</summary>
        Yes = 4,

        ///<summary>The No button was pushed.</summary>
        No=3
    }

    /// <summary>
    /// Type of beep
    /// </summary>
    public enum BeepType
    {
        ///<summary>An error</summary>
        Error = 0,
            
        ///<summary>A warning</summary>
        Warning = 1, 
            
        ///<summary>A question mark</summary>
        Question = 2, 
            
        ///<summary>A status message</summary>
        Status = 3, 

        ///<summary>A default system beep</summary>
        Default =4
    }
}
