namespace Controls.Data
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Classes handling generic dictionaries.
  /// Designed to avoid the creation of dictionaries in each and every application.
  /// </summary>
  /// <typeparam name="TKey">Key-Type for all values.</typeparam>
  internal class FmGeneralDictionary<TKey>
  {
    /// <summary>
    /// Removes all dictionaries.
    /// </summary>
    public void Clear()
    {
      this.dict.Clear();
    }

    /// <summary>
    /// Removes a key/value-Pair.
    /// </summary>
    /// <typeparam name="TValue">Value-Type for the removed value.</typeparam>
    /// <param name="key">Key of value.</param>
    public void Remove<TValue>(TKey key)
    {
      // Removing a key of a type never stored creates that type's empty dictionary as a side
      // effect.
      this.GetKeyValueDictionary<TValue>().Remove(key);
    }

    /// <summary>
    /// Adds a key/value-Pair.
    /// Creates a new dictionary for TValue if none exists for this type.
    /// </summary>
    /// <typeparam name="TValue">Value-Type for the added key/value-Pair.</typeparam>
    /// <param name="key">Key of value.</param>
    /// <param name="value">Value.</param>
    public void AddValue<TValue>(TKey key, TValue value)
    {
      // Dictionary.Add throws on a duplicate key within the same value type; the same key may
      // exist once per value type.
      this.GetKeyValueDictionary<TValue>().Add(key, value);
    }

    /// <summary>
    /// Returns the Value belonging to a given key.
    /// Returns the default value of TValue if the key is not available.
    /// </summary>
    /// <typeparam name="TValue">Value-Type for the requested value.</typeparam>
    /// <param name="key">Key of value.</param>
    /// <returns>Value for key.</returns>
    public TValue GetValue<TValue>(TKey key)
    {
      Dictionary<TKey, TValue> keyValueDictionary = this.GetKeyValueDictionary<TValue>();
      if (keyValueDictionary.ContainsKey(key))
      {
        // A missing key gives default(TValue), e.g. 0 for int, so a stored default cannot be told
        // apart from a missing entry.
        return keyValueDictionary[key];
      }

      return default(TValue);
    }

    /// <summary>
    /// Gets the Dictionary for the given generic type.
    /// </summary>
    /// <typeparam name="TValue">Value-Typee.</typeparam>
    /// <returns>Dictionary for Value-Pairs of Type TValue.</returns>
    private Dictionary<TKey, TValue> GetKeyValueDictionary<TValue>()
    {
      Dictionary<TKey, TValue> keyValueDictionary = null;

      // Each TValue has its own dictionary, keyed by its Type, so the cast below always matches
      // how it was created.
      if (this.dict.ContainsKey(typeof(TValue)))
        keyValueDictionary = (Dictionary<TKey, TValue>)this.dict[typeof(TValue)];
      else
      {
        keyValueDictionary = new Dictionary<TKey, TValue>();
        this.dict.Add(typeof(TValue), keyValueDictionary);
      }

      return keyValueDictionary;
    }

    /// <summary>
    /// Dictionary that contains a Submidctionary for each type added via AddValue().
    /// </summary>
    private Dictionary<Type, object> dict = new Dictionary<Type, object>();
  }
}
