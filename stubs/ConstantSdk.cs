// Stand-in for the publisher SDK's cross-promotion list, which can't be had here: the SDK (here,
// the host) fills it; until then it is null.
using System.Collections.Generic;

public class ConstantSdk
{
    public static List<MoreApp> listMoreApp;
}

public class MoreApp
{
    public string icon;
    public string url;
}
