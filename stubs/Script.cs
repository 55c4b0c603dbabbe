// Stand-in for the SDK's native core: the document's JavaScript (run by Jint), its posted events and
// its interactive state; scripts reach the caller's host through the environment's event handler.
using System;
using System.Collections.Generic;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using PDF;

/// <summary>
/// The script state of a native document.
/// </summary>
internal sealed partial class NativeDocument
{
    /// <summary>
    /// The document's engine, made by its first script; what a script defines stays for the later ones.
    /// </summary>
    public Engine Scripts;
    /// <summary>
    /// The environment whose host the running script calls back.
    /// </summary>
    public PDF.Environment ScriptEnvironment;
    public int ScriptDepth;
    public bool ScriptsPaused;
    public bool InteractiveFeaturesOff;
    public bool RunningEvents;
    public readonly Queue<Event> Events = new Queue<Event>();
}

/// <summary>
/// Runs the JavaScript of a document with Jint.
/// </summary>
internal static partial class ScriptEngine
{
    /// <summary>
    /// Runs the script with the document as this; event.value starts as eventValue and its final value is
    /// handed back in it.
    /// </summary>
    internal static int Run(NativeDocument document, string script, ref object eventValue)
    {
        return Run(document, document.Host, script, ref eventValue);
    }

    /// <summary>
    /// Runs the script with the host of <paramref name="environment"/>; a script error goes to its Log and
    /// gives -997. While interactive features are off nothing runs (-984).
    /// </summary>
    internal static int Run(NativeDocument document, PDF.Environment environment, string script, ref object eventValue)
    {
        if (document == null || document.Pdf == null || script == null)
            return -996;
        if (document.InteractiveFeaturesOff)
            return -984;
        PDF.Environment outer = document.ScriptEnvironment;
        document.ScriptEnvironment = environment;
        PDF.Host host = HostOf(environment);
        host?.OnEventProcessingStarted();
        document.ScriptDepth++;
        try
        {
            Engine engine = document.Scripts ??= NewEngine(document);
            JsObject @event = new JsObject(engine);
            @event.Set("value", JsValue.FromObject(engine, eventValue));
            engine.SetValue("event", @event);
            engine.Execute(script);
            eventValue = @event.Get("value").ToObject();
            return 0;
        }
        catch (JintException e)
        {
            environment.Log(LogLevel.Error, e.Message);
            return -997;
        }
        finally
        {
            document.ScriptDepth--;
            document.ScriptEnvironment = outer;
            host?.OnEventProcessingEnded();
            RunEvents(document);
        }
    }

    /// <summary>
    /// Runs the init scripts of a document that opens in an environment that handles events and does not
    /// postpone them: the scripts of the /Names /JavaScript tree in name order, then the /OpenAction action.
    /// A script error is logged and stops none of the others.
    /// </summary>
    internal static unsafe void RunInitScripts(NativeDocument document)
    {
        CPdfEventHandler* handler = document.Host?.PdfEventHandler();
        if (handler == null || *((bool*)handler + 8))
            return;
        PdfSharp.Pdf.PdfDictionary catalog = document.Pdf.Internals.Catalog;
        foreach (PdfSharp.Pdf.PdfItem script in NativeNameDictionary.Values(catalog.Elements.GetDictionary("/Names")?.Elements.GetDictionary("/JavaScript")))
        {
            if (ActionExecutor.Deref(script) is PdfSharp.Pdf.PdfDictionary action)
                ActionExecutor.Run(document, action);
        }
        if (ActionExecutor.Deref(catalog.Elements["/OpenAction"]) is PdfSharp.Pdf.PdfDictionary openAction)
            ActionExecutor.Run(document, openAction);
    }

    /// <summary>
    /// The host that the environment's event handler calls back; none without event handling.
    /// </summary>
    private static unsafe PDF.Host HostOf(PDF.Environment environment)
    {
        return environment == null ? null : NativeMethods.HostOf(environment.PdfEventHandler());
    }

    /// <summary>
    /// Runs the queued events in order, each completed through OnResult, unless scripts are paused, a script
    /// runs or interactive features are off.
    /// </summary>
    internal static void RunEvents(NativeDocument document)
    {
        if (document.RunningEvents)
            return;
        document.RunningEvents = true;
        try
        {
            while (document.Events.Count > 0 && !document.ScriptsPaused && document.ScriptDepth == 0 && !document.InteractiveFeaturesOff)
            {
                PDF.Host host = HostOf(document.Host);
                host?.OnEventProcessingStarted();
                try
                {
                    document.Events.Dequeue().OnResult(0);
                }
                finally
                {
                    host?.OnEventProcessingEnded();
                }
            }
        }
        finally
        {
            document.RunningEvents = false;
        }
    }

    /// <summary>
    /// The engine of a document: the global object is the document (numPages, pageNum, print), with app
    /// (alert, beep) and console (println). Each call reaches the host of the running script.
    /// </summary>
    private static Engine NewEngine(NativeDocument document)
    {
        Engine engine = new Engine();
        JsObject app = new JsObject(engine), console = new JsObject(engine);
        app.Set("alert", Function(engine, a =>
        {
            // alert(cMsg, nIcon, nType, cTitle) returns the host's answer; Cancel without a host.
            a = Named(a, "cMsg", "nIcon", "nType", "cTitle");
            string title = a.At(3).IsUndefined() ? null : TypeConverter.ToString(a.At(3));
            PDF.Host host = HostOf(document.ScriptEnvironment);
            return (int)(host?.OnAlert(TypeConverter.ToString(a.At(0)), (AlertIcon)Int(a, 1, 0), (AlertType)Int(a, 2, 0), title) ?? AlertResult.Cancel);
        }));
        app.Set("beep", Function(engine, a => HostOf(document.ScriptEnvironment)?.OnBeep((BeepType)Int(a, 0, 4))));
        console.Set("println", Function(engine, a => HostOf(document.ScriptEnvironment)?.OnConsoleWrite(TypeConverter.ToString(a.At(0)) + "\n")));
        engine.SetValue("app", app);
        engine.SetValue("console", console);
        engine.Global.DefineOwnProperty("numPages", new GetSetPropertyDescriptor(Function(engine, a => document.Pdf.PageCount), null, true, false));
        engine.Global.DefineOwnProperty("pageNum", new GetSetPropertyDescriptor(Function(engine, a => document.CurrentPage), Function(engine, a =>
        {
            // A page outside the document is ignored.
            int page = Int(a, 0, -1);
            if (page >= 0 && page < document.Pdf.PageCount)
            {
                document.CurrentPage = page;
                HostOf(document.ScriptEnvironment)?.OnGoToPage(page);
            }
        }), true, false));
        // print(bUI, nStart, nEnd, bSilent, bShrinkToFit, bPrintAsImage, bReverse, bAnnotations): all pages
        // without nStart, the page nStart alone without nEnd.
        engine.SetValue("print", Function(engine, a =>
        {
            a = Named(a, "bUI", "nStart", "nEnd", "bSilent", "bShrinkToFit", "bPrintAsImage", "bReverse", "bAnnotations");
            int start = Int(a, 1, 0);
            HostOf(document.ScriptEnvironment)?.OnPrint(Bool(a, 0, true), start, Int(a, 2, a.At(1).IsUndefined() ? document.Pdf.PageCount - 1 : start), !Bool(a, 3, false), Bool(a, 4, false), Bool(a, 5, false), Bool(a, 6, false), Bool(a, 7, true));
        }));
        return engine;
    }

    private static ClrFunction Function(Engine engine, Func<JsValue[], object> body)
    {
        return new ClrFunction(engine, "", (self, arguments) => JsValue.FromObject(engine, body(arguments)));
    }

    private static ClrFunction Function(Engine engine, System.Action<JsValue[]> body)
    {
        return new ClrFunction(engine, "", (self, arguments) => { body(arguments); return JsValue.Undefined; });
    }

    /// <summary>
    /// The arguments by position; when the first one is an object, its members of these names in turn.
    /// </summary>
    private static JsValue[] Named(JsValue[] arguments, params string[] names)
    {
        return arguments.At(0) is ObjectInstance parameters ? System.Array.ConvertAll(names, name => parameters.Get(name)) : arguments;
    }

    private static int Int(JsValue[] arguments, int index, int missing)
    {
        return arguments.At(index).IsUndefined() ? missing : TypeConverter.ToInt32(arguments.At(index));
    }

    private static bool Bool(JsValue[] arguments, int index, bool missing)
    {
        return arguments.At(index).IsUndefined() ? missing : TypeConverter.ToBoolean(arguments.At(index));
    }
}

internal static partial class NativeMethods
{
    /// <summary>
    /// Evaluates a script in the document with the host of the environment, or of the document's own
    /// environment when none is given. JavaScript only.
    /// </summary>
    internal static unsafe int _EvaluateScript(CPdfEnvironment* environment, CPdfDocument* document, string script, string mimeType)
    {
        NativeDocument native = NativeDocument.Of(document);
        if (native == null)
            return -996;
        if (!string.Equals(mimeType, "application/javascript", StringComparison.OrdinalIgnoreCase))
            return -989;
        object value = null;
        return ScriptEngine.Run(native, environment == null ? native.Host : EnvironmentOf(environment), script, ref value);
    }

    internal static unsafe int _Post(CPdfDocument* documentPointer, CPdfEvent* @event)
    {
        NativeDocument document = NativeDocument.Of(documentPointer);
        if (document == null || @event == null)
            return -996;
        document.Events.Enqueue(Module1.GetEventTarget((QueueJob*)@event));
        ScriptEngine.RunEvents(document);
        return 0;
    }

    internal static unsafe bool _IsEventQueueEmpty(CPdfDocument* document) => NativeDocument.Of(document).Events.Count == 0;

    internal static unsafe bool _IsProcessingScript(CPdfDocument* document) => NativeDocument.Of(document).ScriptDepth > 0;

    internal static unsafe void _PauseScripts(CPdfDocument* document) => NativeDocument.Of(document).ScriptsPaused = true;

    internal static unsafe void _ResumeScripts(CPdfDocument* documentPointer)
    {
        NativeDocument document = NativeDocument.Of(documentPointer);
        document.ScriptsPaused = false;
        ScriptEngine.RunEvents(document);
    }

    internal static unsafe bool _InteractiveFeaturesEnabled(CPdfDocument* document) => !NativeDocument.Of(document).InteractiveFeaturesOff;

    internal static unsafe void _DisableInteractiveFeatures(CPdfDocument* document) => NativeDocument.Of(document).InteractiveFeaturesOff = true;

    internal static unsafe void _EnableInteractiveFeatures(CPdfDocument* documentPointer)
    {
        NativeDocument document = NativeDocument.Of(documentPointer);
        document.InteractiveFeaturesOff = false;
        ScriptEngine.RunEvents(document);
    }

    /// <summary>
    /// A filled form can be saved when the document lets its form fields be filled in (permission bit 6 or
    /// 9; always when it is not encrypted).
    /// </summary>
    internal static unsafe bool _CanSaveWritableForm(CPdfDocument* document)
    {
        PdfSharp.Pdf.PdfDocument pdf = NativeDocument.Of(document).Pdf;
        return pdf != null && (pdf.SecuritySettings.PermitFormsFill || pdf.SecuritySettings.PermitAnnotations);
    }
}
