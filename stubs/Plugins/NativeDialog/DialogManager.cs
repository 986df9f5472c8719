// Stand-in for the native dialog plug-in's DialogManager: the dialog is asked on the console,
// and the answer is the line read from Console.In.
using System;

public class DialogManager
{
    public static DialogManager Instance { get; } = new DialogManager();

    public string DecideLabel = "OK", CancelLabel = "Cancel", CloseLabel = "Close";

    private DialogManager() { }

    public void SetLabel(string decide, string cancel, string close)
    {
        DecideLabel = decide; CancelLabel = cancel; CloseLabel = close;
    }

    public void ShowSelectDialog(string message, Action<bool> callback)
    {
        Console.WriteLine(message);
        Console.WriteLine("[" + DecideLabel + "] / [" + CancelLabel + "]");
        string answer = Console.In.ReadLine();
        callback(answer != null && answer.Trim() == DecideLabel);
    }
}
