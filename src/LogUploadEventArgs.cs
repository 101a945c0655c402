/*
 * Carries a log upload's error text. LoggerEx treats a null Error as success.
 */
using System;

public class LogUploadEventArgs : EventArgs
{
    public LogUploadEventArgs(string _error)
    {
        Error = _error;
    }

    public string Error { get; set; }
}
