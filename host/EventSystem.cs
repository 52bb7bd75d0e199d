// Stands for uGUI's EventSystem: a player's UI input (a press, typing, a slider or toggle moved) reaches the game in its
// Update, a script Update of the frame, after the Initialization group and before the Simulation group, as Unity delivers it.
using System;
using UnityEngine;

namespace FarmFrenzy.Host
{
    public class EventSystem : MonoBehaviour
    {
        private static Action _pending;
        private static Exception _refused;

        // Hands the input on in the next frame and runs that frame; what the input met (a refused press) is thrown here.
        public static void Deliver(Action input)
        {
            _pending = input;
            _refused = null;
            Program.RunFrames(1);
            if (_refused != null) throw _refused;
        }

        private void Update()
        {
            var input = _pending;
            _pending = null;
            try
            {
                input?.Invoke();
            }
            catch (Exception e)
            {
                _refused = e;
            }
        }
    }
}
