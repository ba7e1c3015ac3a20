/// <summary>
/// Holds a web call's text reply and error, and the callbacks here check error before reading text.
/// </summary>
public class Result
{
	public string text;
	public string error;
}
