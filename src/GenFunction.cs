using System;
using System.Globalization;
using System.IO;

/// <summary>General helpers that the pages share.</summary>
public class GenFunction
{
    /// <summary>Reads text written in exactly that format; false, with the date left as it was, when it is not.</summary>
    public bool ConvertToDate(string text, ref DateTime date, string format)
    {
        DateTime parsed;
        if (!DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
        {
            return false;
        }
        date = parsed;
        return true;
    }

    /// <summary>Appends the message and the exception to Error.log in the site's folder.</summary>
    public void AddToLogFile(string message, Exception ex, string userCode, string module)
    {
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Error.log"),
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + " " + userCode + " " + module + Environment.NewLine + ex + Environment.NewLine);
    }
}
