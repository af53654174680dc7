/*
 * Lazily builds one shared configuration object the first time Instance is read, and fills its
 * string fields from a binary "config" TextAsset in Resources. Read pulls ten length-prefixed
 * strings in a fixed order through BinaryReader, so the asset must be written in exactly that
 * order. Outside play mode, or when the asset is missing, every field keeps its default.
 */
using UnityEngine;
using System.IO;

internal class GameConfData
{
  public string m_AppName = string.Empty;
  //!!! SAVE LOAD AllGameData skip member m_Instance
  static private GameConfData m_Instance = null;
  //!!! SAVE LOAD AllGameData skip property Instance
  static public GameConfData Instance
  {
    get
    {
      if (m_Instance != null)
        return m_Instance;

      // The object is cached before Read runs, so later reads of Instance return it even if Read
      // stopped partway.
      m_Instance = new GameConfData();
      m_Instance.Read();

      return m_Instance;
    }
  }

  public string m_BundleAndroid = string.Empty;
  public string m_BundleIOS = string.Empty;
  public string m_ItunesID = string.Empty;
  public int m_VersionCode = 1;
  public string m_BundleVersion = string.Empty;
  public string m_Public_key = string.Empty;
  public string m_AndroidAdMobBanner = string.Empty;
  public string m_AndroidAdMobInter = string.Empty;
  public string m_ExtraLabelShift = string.Empty;
  /// <summary>
  /// Read never fills this; it is only constructed here.
  /// </summary>
  public PriceManager m_priceManager = new PriceManager();

  private void Read()
  {
    TextAsset config = null;
    // In the editor outside play mode nothing is loaded and the defaults stay.
    if (Application.isPlaying)
    {
      config = Resources.Load("config", typeof(TextAsset)) as TextAsset;
      if (config != null)
      {
        using (System.IO.MemoryStream memoryStream = new MemoryStream(config.bytes))
        {
          using (BinaryReader reader = new BinaryReader(memoryStream))
          {
            m_AppName = reader.ReadString();
            m_BundleAndroid = reader.ReadString();
            m_BundleIOS = reader.ReadString();
            m_ItunesID = reader.ReadString();
            m_BundleVersion = reader.ReadString();
            // The version code is stored as text, and int.Parse throws FormatException if that
            // text is not a whole number.
            m_VersionCode = int.Parse(reader.ReadString());
            m_Public_key = reader.ReadString();
            m_AndroidAdMobBanner = reader.ReadString();
            m_AndroidAdMobInter = reader.ReadString();
            m_ExtraLabelShift = reader.ReadString();
          } 
        }
      }
      else
        Debug.Log("------------------------->>> config==null!!!");

    }
  }
}
