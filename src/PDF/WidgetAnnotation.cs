/*
 * Wraps a form widget annotation and forwards each property and method to a native function on the
 * pointer returned by Widget(). The calls cover field binding and flags, text box metrics and
 * scrolling, list option selection and scrolling, actions, the default style, and colors. Every
 * returned native status goes through Error.ThrowIfError, and GC.KeepAlive(this) follows each call
 * so the wrapper stays reachable until the native call has returned. Many setters have no getter,
 * so their state can only be written from this class.
 */
namespace PDF
{
  /// <summary>
  /// WidgetAnnotation class
  /// WidgetAnnotation
  /// </summary>
  public unsafe class WidgetAnnotation : Annotation
  {
    /// <summary>
    /// Initializes a new instance of the WidgetAnnotation class
    /// </summary>
    /// <param name="annotation">Native annotation</param>
    public unsafe WidgetAnnotation(CPdfAnnotation* annotation) : base(annotation)
    {
    }

    /// <summary>
    /// Return pointer to unmanaged widget annotation
    /// </summary>
    /// <returns>CPdfWidgetAnnotation</returns>
    public unsafe CPdfWidgetAnnotation* Widget()
    {
      // The cast assumes the base pointer refers to a native widget; because the method is public,
      // other code can pass this pointer to native calls directly.
      return (CPdfWidgetAnnotation*)m_pAnnotation;
    }

    /// <summary>
    /// Field
    /// </summary>
    public unsafe FormField Field
    {
      set
      {
        // A null field passes a null native pointer instead of calling PdfFormField on null.
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetField(Widget(), value == null ? null : value.PdfFormField()));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// IsRadioButtonWidget
    /// </summary>
    public unsafe bool IsRadioButtonWidget
    {
      get
      {
        // IsRadioButtonWidget and IsCheckBoxWidget return native bools with no status check.
        bool result = Module1.CPdfWidgetAnnotation_IsRadioButtonWidget(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// IsCheckBoxWidget
    /// </summary>
    public unsafe bool IsCheckBoxWidget
    {
      get
      {
        bool result = Module1.CPdfWidgetAnnotation_IsCheckBoxWidget(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// IsRequired
    /// </summary>
    public unsafe bool IsRequired
    {
      set
      {
        // IsRequired and FieldReadOnly are write-only; a failed native set is passed to
        // Error.ThrowIfError.
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetRequired(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// FieldReadOnly
    /// </summary>
    public unsafe bool FieldReadOnly
    {
      set
      {
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetFieldReadOnly(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// TextAlignment
    /// </summary>
    public unsafe int TextAlignment
    {
      get
      {
        // The alignment is passed through as a raw int with no range check on the managed side.
        int result = Module1.CPdfWidgetAnnotation_GetTextAlignment(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
      set
      {
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetTextAlignment(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Click
    /// </summary>
    public unsafe void Click()
    {
      // Clicking is forwarded to native code, and any failure status is passed to
      // Error.ThrowIfError.
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_Click(Widget()));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// ContentLength
    /// </summary>
    public unsafe int ContentLength
    {
      get
      {
        // The native length is narrowed to int by an unchecked cast.
        int result = (int)Module1.CPdfWidgetAnnotation_GetContentLength(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// ScrollToMakeCaretVisible
    /// </summary>
    /// <param name="offset">ULong</param>
    /// <param name="keepAtCurrentLine">Boolean</param>
    public unsafe void ScrollToMakeCaretVisible(int offset,bool keepAtCurrentLine)
    {
      // The offset is cast to ulong unchecked; a negative value would arrive as a very large
      // index, so callers keep it non-negative.
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_ScrollToMakeCaretVisible(Widget(), (ulong)offset, keepAtCurrentLine));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// TextBoxContentWidth
    /// </summary>
    public unsafe double TextBoxContentWidth
    {
      get
      {
        // Content width and height come straight from native code as doubles, and no units are
        // defined in this class.
        double result = Module1.CPdfWidgetAnnotation_GetTextBoxContentWidth(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// TextBoxContentHeight
    /// </summary>
    public unsafe double TextBoxContentHeight
    {
      get
      {
        double result = Module1.CPdfWidgetAnnotation_GetTextBoxContentHeight(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// OptionsCount
    /// </summary>
    public unsafe int OptionsCount
    {
      get
      {
        // Like the other counts and lengths here, the native value is narrowed to int by an
        // unchecked cast.
        int result = (int)Module1.CPdfWidgetAnnotation_GetOptionsCount(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// Expanded
    /// </summary>
    public unsafe bool Expanded
    {
      get
      {
        bool result = Module1.CPdfWidgetAnnotation_IsExpanded(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// SelectOption
    /// </summary>
    /// <param name="option">ULong</param>
    public unsafe void SelectOption(int option)
    {
      // Each option index is converted to ulong unchecked, so -1 would reach native code as
      // 18446744073709551615.
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SelectOption(Widget(), (ulong)option));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// DeselectOption
    /// </summary>
    /// <param name="option">ULong</param>
    public unsafe void DeselectOption(int option)
    {
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_DeselectOption(Widget(), (ulong)option));
      System.GC.KeepAlive(this);
    }


    /// <summary>
    /// HighlightedOption
    /// </summary>
    public unsafe int HighlightedOption
    {
      set
      {
        // The int is reinterpreted as ulong, so only non-negative values keep their meaning.
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetHighlightedOption(Widget(), (ulong)value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// IsOptionSelected
    /// </summary>
    /// <param name="option">ULong</param>
    /// <returns>Boolean</returns>
    public unsafe bool IsOptionSelected(int option)
    {
      // Unlike the select calls, this query returns the native bool directly with no status check.
      bool val = Module1.CPdfWidgetAnnotation_IsOptionSelected(Widget(), (ulong)option);
      System.GC.KeepAlive(this);
      return val;
    }

    /// <summary>
    /// ScrollToMakeOptionVisible
    /// </summary>
    /// <param name="option">ULong</param>
    public unsafe void ScrollToMakeOptionVisible(int option)
    {
      // Scrolling to an option uses the same unchecked ulong conversion as selection.
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_ScrollToMakeOptionVisible(Widget(), (ulong)option));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// TopOption
    /// </summary>
    public unsafe int TopOption
    {
      get
      {
        // TopOption and BottomOption are read from native code and narrowed to int; this class
        // only reads them and never sets them.
        int result = (int)Module1.CPdfWidgetAnnotation_GetTopOption(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// Action
    /// </summary>
    public unsafe Action Action
    {
      set
      {
        // Null clears the action with a null native pointer instead of reading PdfAction from a
        // null wrapper.
        if (value == null)
        {
          Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetAction(Widget(), null));
        }
        else
        {
          Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetAction(Widget(), value.PdfAction));
        }
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// BottomOption
    /// </summary>
    public unsafe int BottomOption
    {
      get
      {
        int result = (int)Module1.CPdfWidgetAnnotation_GetBottomOption(Widget());
        System.GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// GetDefaultStyle
    /// </summary>
    /// <returns>RichTextStyle</returns>
    public unsafe RichTextStyle GetDefaultStyle()
    {
      // A fresh style is created for the native call to fill, so each call returns a separate
      // object.
      RichTextStyle val = new RichTextStyle();
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_GetDefaultStyle(Widget(), val.PdfStyle()));
      System.GC.KeepAlive(this);
      return val;
    }

    /// <summary>
    /// SetDefaultStyle
    /// </summary>
    /// <param name="value">RichTextStyle</param>
    public unsafe void SetDefaultStyle(RichTextStyle value)
    {
      // The style is passed by its native pointer; a null style would throw a
      // NullReferenceException on PdfStyle before any native call is made.
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetDefaultStyle(Widget(), value.PdfStyle()));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Password
    /// </summary>
    public unsafe bool Password
    {
      set
      {
        // Password, Multiline, DoNotScroll, RichText and Comb are write-only flags, and each
        // forwards its bool to its own native setter.
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetPassword(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Multiline
    /// </summary>
    public unsafe bool Multiline
    {
      set
      {
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetMultiline(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// DoNotScroll
    /// </summary>
    public unsafe bool DoNotScroll
    {
      set
      {
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetDoNotScroll(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// RichText
    /// </summary>
    public unsafe bool RichText
    {
      set
      {
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetRichText(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Comb
    /// </summary>
    public unsafe bool Comb
    {
      set
      {
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetComb(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// MaxLength
    /// </summary>
    public unsafe int MaxLength
    {
      set
      {
        // The limit is passed as a raw int with no check here, so its valid range is decided on
        // the native side.
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetMaxLength(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// IsChecked
    /// </summary>
    public unsafe bool IsChecked
    {
      set
      {
        // Write-only: this class offers no way to read the checked state back.
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetChecked(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// IsRadiosInUnison
    /// </summary>
    public unsafe bool IsRadiosInUnison
    {
      set
      {
        // IsRadiosInUnison is write-only, and the bool is forwarded unchanged.
        Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetRadiosInUnison(Widget(), value));
        System.GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// SetBorderColor
    /// </summary>
    /// <param name="rgb">RGB</param>
    public unsafe void SetBorderColor(Rgb rgb)
    {
      // The Rgb value is handed to the native call as is; unlike FreeTextAnnotation.BorderColor,
      // this method does no packing.
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetBorderColor(Widget(), rgb));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// ClearBorderColor
    /// </summary>
    public unsafe void ClearBorderColor()
    {
      // Clearing is a separate native call rather than the setting of a special color value.
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_ClearBorderColor(Widget()));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// SetBackgroundColor
    /// </summary>
    /// <param name="rgb">RGB</param>
    public unsafe void SetBackgroundColor(Rgb rgb)
    {
      // Follows the same pattern as the border: set with an Rgb, clear with ClearBackgroundColor.
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_SetBackgroundColor(Widget(), rgb));
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// ClearBackgroundColor
    /// </summary>
    public unsafe void ClearBackgroundColor()
    {
      Error.ThrowIfError(Module1.CPdfWidgetAnnotation_ClearBackgroundColor(Widget()));
      System.GC.KeepAlive(this);
    }

  }
}
