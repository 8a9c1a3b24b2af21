/// <summary>
/// Banner size and position codes start at 1, so the value zero matches no member.
/// </summary>
public enum IronSourceBannerSize {
  BANNER         = 1,
  LARGE_BANNER   = 2,
  RECTANGLE_BANNER = 3,
  TABLET_BANNER  = 4
}

public enum IronSourceBannerPosition {
  TOP    = 1,
  BOTTOM = 2
}
