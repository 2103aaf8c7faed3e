/*
 * Names each menu screen; main is the default zero value.
 */
using UnityEngine;

public enum menuState
{
    main,
    options,
    rider,
    bike,
    settings,
    credits
}
