// Stand-in for Steamworks.NET (Steam sign-in, stats, matchmaking and P2P): SteamController, with the pads a test plugs in (SteamStandIn.ConnectController).
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// Steam Input calls are answered from the pads a test plugs in; unlike Steam, an action or
    /// action set handle is made for any name on first request, even one that no action manifest
    /// defines.
    /// </summary>
    public static class SteamController
    {
        // Action names by handle; handles are given out by name, from 1.
        private static readonly List<string> actionSets = new List<string>();
        private static readonly List<string> digitalActions = new List<string>();
        private static readonly List<string> analogActions = new List<string>();

        public static bool Init()
        {
            return true;
        }

        public static bool Shutdown()
        {
            return true;
        }

        // The pads' state is read when queried, so there is nothing to sample here.
        public static void RunFrame()
        {
        }

        public static int GetConnectedControllers(ControllerHandle_t[] handlesOut)
        {
            List<StandInController> pads = SteamStandIn.Controllers;
            int count = 0;
            for (; count < pads.Count && count < handlesOut.Length; count++)
            {
                handlesOut[count] = pads[count].Handle;
            }
            for (int i = count; i < handlesOut.Length; i++)
            {
                handlesOut[i] = default(ControllerHandle_t);
            }
            return count;
        }

        private static ulong HandleOf(List<string> names, string name)
        {
            int index = names.IndexOf(name);
            if (index < 0)
            {
                names.Add(name);
                index = names.Count - 1;
            }
            return (ulong)index + 1;
        }

        private static string NameOf(List<string> names, ulong handle)
        {
            return handle >= 1 && handle <= (ulong)names.Count ? names[(int)handle - 1] : null;
        }

        private static StandInController Pad(ControllerHandle_t controllerHandle)
        {
            return SteamStandIn.Controllers.Find(pad => pad.Handle.m_ControllerHandle == controllerHandle.m_ControllerHandle);
        }

        public static ControllerActionSetHandle_t GetActionSetHandle(string pszActionSetName)
        {
            return new ControllerActionSetHandle_t(HandleOf(actionSets, pszActionSetName));
        }

        public static ControllerDigitalActionHandle_t GetDigitalActionHandle(string pszActionName)
        {
            return new ControllerDigitalActionHandle_t(HandleOf(digitalActions, pszActionName));
        }

        public static ControllerAnalogActionHandle_t GetAnalogActionHandle(string pszActionName)
        {
            return new ControllerAnalogActionHandle_t(HandleOf(analogActions, pszActionName));
        }

        public static void ActivateActionSet(ControllerHandle_t controllerHandle, ControllerActionSetHandle_t actionSetHandle)
        {
            StandInController pad = Pad(controllerHandle);
            if (pad != null)
            {
                pad.actionSet = actionSetHandle;
            }
        }

        public static ControllerActionSetHandle_t GetCurrentActionSet(ControllerHandle_t controllerHandle)
        {
            StandInController pad = Pad(controllerHandle);
            return pad != null ? pad.actionSet : default(ControllerActionSetHandle_t);
        }

        public static ControllerDigitalActionData_t GetDigitalActionData(ControllerHandle_t controllerHandle, ControllerDigitalActionHandle_t digitalActionHandle)
        {
            ControllerDigitalActionData_t data = new ControllerDigitalActionData_t();
            StandInController pad = Pad(controllerHandle);
            string action = NameOf(digitalActions, digitalActionHandle.m_ControllerDigitalActionHandle);
            // Digital and analog data are active whenever the pad and the action are known; the
            // set passed to ActivateActionSet is not checked, while Steam reports actions outside
            // the active set as inactive.
            if (pad != null && action != null)
            {
                data.bActive = 1;
                data.bState = (byte)(pad.GetButton(action) ? 1 : 0);
            }
            return data;
        }

        public static ControllerAnalogActionData_t GetAnalogActionData(ControllerHandle_t controllerHandle, ControllerAnalogActionHandle_t analogActionHandle)
        {
            ControllerAnalogActionData_t data = new ControllerAnalogActionData_t();
            StandInController pad = Pad(controllerHandle);
            string action = NameOf(analogActions, analogActionHandle.m_ControllerAnalogActionHandle);
            if (pad != null && action != null)
            {
                float[] stick = pad.GetStick(action);
                data.bActive = 1;
                data.x = stick[0];
                data.y = stick[1];
            }
            return data;
        }

        // There is no overlay to show the binding panel in.
        public static bool ShowBindingPanel(ControllerHandle_t controllerHandle)
        {
            return false;
        }
    }
}
