using System.Collections.Generic;

namespace RenreVio
{
  /// <summary>
  /// A POST field set that always starts with the API key under "Api".
  /// </summary>
  public class PostParameter: Dictionary<string, string>
  {
    public PostParameter(string phpApiKey)
    {
      Add("Api", phpApiKey);
    }
    
    /// <summary>
    /// Hides Dictionary.Add to return this for chaining. A duplicate key, including a second "Api",
    /// throws ArgumentException.
    /// </summary>
    public PostParameter Add(string key, string value)
    {
      base.Add(key, value);
      return this;
    }
  }
}
