namespace Dalbetec.eArchivum.Searching {
  /// <summary>
  /// Kereses jellege
  /// </summary>
  public enum SearchOption {
    OneOf,
    AllOf
  }
}
