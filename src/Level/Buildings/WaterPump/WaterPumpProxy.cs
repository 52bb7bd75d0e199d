/*
 * Pump-specific proxy type that adds nothing to GameObjectEntityProxy.
 */
using FarmFrenzy.Common;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    public class WaterPumpProxy : GameObjectEntityProxy
    {
    }
}
