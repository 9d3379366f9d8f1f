/*
 * Holds global configuration as mutable statics. The static constructor runs init after all field
 * initializers. Because release starts true, that first access switches the save version to
 * "9999", takes the language from the device, turns debug logging off and points ApiUrl at the
 * production address.
 */
using UnityEngine;

public static class Property {

    /// <summary>Bundel Identifier</summary>
    public static string BundleIdentifier = "jp.example.tvz";

    /// <summary>Staging API URL</summary>
    public static string DEVELOPMENT_API_URL = "http://stg.api.example/";

    /// <summary>Production API URL</summary>
    public static string PRODUCTION_API_URL = "http://api.example/";

    /// <summary>Save version</summary>
    public static string SAVE_VERSION = "10011";

    /// <summary>Release flag</summary>
    public static bool release = true;

	/// <summary>The language.</summary>
    public static SystemLanguage language	= SystemLanguage.Japanese;

	/// <summary>Log enabled.</summary>
    public static bool		debugLog		= true;

	/// <summary>Screen size.</summary>
	public static Vector3	screen			= new Vector3(480, 800, 0);

    /// <summary>API URL</summary>
    public static string ApiUrl = DEVELOPMENT_API_URL;

    /// <summary>WebView Disable</summary>
    public static bool WebviewDisable = false;
	
	static Property()
	{
        init();
	}

    public static string SaveVersion()
    {
        // Appends an underscore, giving "9999_" once init has run in release mode.
        return SAVE_VERSION + "_";
    }

	/// <summary>
	/// With release false, this leaves the development defaults untouched. It does not restore
	/// values that an earlier release run changed.
	/// </summary>
	public static void init(){

        if (release)
        {
            SAVE_VERSION        = "9999";

			language			= Application.systemLanguage;
			debugLog			= false;

            ApiUrl = PRODUCTION_API_URL;

            WebviewDisable = false;
		}

	}
}
