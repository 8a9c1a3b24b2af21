/*
 * What FadeInOut does on enable: nothing (None), fade in or fade out.
 */
public enum FadeType
{
    None,
    FadeIn,
    FadeOut
}
