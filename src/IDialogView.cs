/// <summary>
/// Where DialogController shows a dialog, one phrase at a time.
/// </summary>
public interface IDialogView
{
    void SetPhrase(DialogPhrase phrase);
}
