/// <summary>
/// Compile-time app name and version strings; OpenMailer puts BUNDLE_VERSION into support mail
/// bodies.
/// </summary>
public static class PlayerSettingsValue
{
    public const string PRODUCT_NAME = "たんさく！";

    public const string BUNDLE_VERSION = "1.1.2";
}
