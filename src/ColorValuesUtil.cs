/*
 * Holds shared read-only colors for progress bars (default and upgrade variants of fill and
 * background), a dark grey for locked items, opaque white, and white at 70% alpha for inactive
 * button text.
 */
using UnityEngine;

public static class ColorValuesUtil
{
    public static readonly Color _progressBarBgDefaultColor = new Color(0.647f, 0.792f, 0.878f);
    public static readonly Color _progressBarDefaultColor = new Color(0.203f, 0.443f, 0.588f);

    public static readonly Color _progressBarBgUpgradeColor = new Color(0.600f, 0.984f, 0.447f);
    public static readonly Color _progressBarUpgradeColor = new Color(0.384f, 0.780f, 0.196f);

    public static readonly Color _LockedColor = new Color(0.243f, 0.243f, 0.243f);
    public static readonly Color _defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public static readonly Color _inactiveButtonTextColor = new Color(1.0f, 1.0f, 1.0f, 0.7f);

}
