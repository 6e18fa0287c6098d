using System.Collections.Generic;

using SharpDX.Direct3D;

namespace ObdaTro
{
   public partial class Common
   {
      static Common()
      {
         SetDeviceLevel(1);
      }

      /// <summary>
      /// Fills driverTypes and featureLevels, which every view walks when it creates its device.
      /// 0: the graphics card only; 1 (default): the graphics card, and WARP (software) when it
      /// fails; 2: WARP only. Feature levels 11.0 down to 10.0 are asked for in every case.
      /// Nothing in the code names the levels: this mapping is guessed.
      /// </summary>
      public static void SetDeviceLevel(int deviceLevel)
      {
         switch (deviceLevel)
         {
            case 0:
               driverTypes = new List<DriverType> { DriverType.Hardware };
               break;
            case 2:
               driverTypes = new List<DriverType> { DriverType.Warp };
               break;
            default:
               driverTypes = new List<DriverType> { DriverType.Hardware, DriverType.Warp };
               break;
         }
         featureLevels = new[] { FeatureLevel.Level_11_0, FeatureLevel.Level_10_1, FeatureLevel.Level_10_0 };
      }
   }
}
