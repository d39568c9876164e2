/*
 * Lets a component report a Type through its one required method.
 */
using System;
using UnityEngine;

public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}
