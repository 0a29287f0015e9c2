/*
 * Declares the two-member CAMGUI_OP enum, GUESSER and TABLER.
 */
using UnityEngine;
using UnityEngine.UI;

public enum CAMGUI_OP { GUESSER, TABLER};
