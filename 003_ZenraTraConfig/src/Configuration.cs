using System;

namespace ZenraTra.Config
{
  // Base of application settings kept by ConfigurationHolder.
  public class ConfigurationBase : XMLConfig
  {
    public ConfigurationBase()
      : base()
    {}
  }

  // Holds the one configuration of type CFG: loaded from its default settings file, or new
  // defaults when there is none or it cannot be read.
  public static class ConfigurationHolder<CFG>
    where CFG : ConfigurationBase, new()
  {
    public static CFG TheConfiguration { get; private set; }

    public static void LoadConfiguration()
    {
      CFG cfg;
      string sMsg;
      if ( !UtilitySerializer.Load<CFG>( null, null, out cfg, out sMsg ) )
        cfg = new CFG();
      TheConfiguration = cfg;
    }

    // False with sMsg null when nothing has been loaded.
    public static bool SaveConfiguration( out string sMsg )
    {
      sMsg = null;
      if ( TheConfiguration == null )
        return false;
      return TheConfiguration.Save( out sMsg );
    }
  }
}
