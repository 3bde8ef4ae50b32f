/*
 * State, model and network kinds of a box. NetworkType starts at Ethernet = 1, so G_2 is 2, G_3 is
 * 3, Wifi is 4 and G_4 is 5.
 */
namespace FenviDor.Hmi.FBox {

  public enum BoxState{
    UnKnown, UnusageOnline, UseageOnline, Offline
  }

  public enum BoxType {
    Standard,
    Mini,
    Lite,
    VPN,
    Lite_T,
    FLink,
    FL3,
    Lite_New,
    HMI,
  }

  public enum NetworkType {
    Ethernet = 1, G_2, G_3, Wifi, G_4
  }
}
