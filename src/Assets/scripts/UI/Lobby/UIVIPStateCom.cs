using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
}
