/*
 * Sets and reads the foveation level through the native integer property PXRAPI_FOVEATION_LEVEL,
 * casting between FoveationLevel and int.
 */
using UnityEngine;

namespace Unity.XR.Belmetro
{
    public class PvrFoveationRendering
    {
        public static void SetFoveationLevel(FoveationLevel level)
        {
            PvrPlugin.pvr_SetPropertyInt(pxrPropertyType.PXRAPI_FOVEATION_LEVEL, (int)level);
        }

        public static FoveationLevel GetFoveationLevel()
        {
            // If the native call leaves level untouched, the cast returns (FoveationLevel)-1.
            int level = -1;
            PvrPlugin.pvr_GetPropertyInt(pxrPropertyType.PXRAPI_FOVEATION_LEVEL, ref level);
            return (FoveationLevel)level;
        }

        public static void SetFoveationParameters(float foveationGainX, float foveationGainY, float foveationArea, float foveationMinimum)
        {
        }
    }
}
