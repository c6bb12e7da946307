using System;

namespace bravoRix
{
  /// <summary>
  /// Represents errors that occur when a ressource file is not found.
  /// </summary>
  public class NoResourceFoundException : ApplicationException
  {
    /// <summary>
    /// Initializes a new instance of the NoResourceFoundException class.
    /// </summary>
    public NoResourceFoundException()
      : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the NoResourceFoundException class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public NoResourceFoundException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the NoResourceFoundException class with a specified error message 
    /// and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="inner">The exception that is the cause of the current exception.</param>
    public NoResourceFoundException(string message, Exception inner)
      : base(message, inner)
    {
    }
  }
}
