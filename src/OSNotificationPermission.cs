/*
 * Lists the notification permission states; NotDetermined is zero, the default for unset values.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public enum OSNotificationPermission
{
    NotDetermined,
    Denied,
    Authorized
}
