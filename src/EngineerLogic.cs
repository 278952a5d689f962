/*
 * An engineer unit that keeps UserControlledLogic's behavior unchanged.
 */
using UnityEngine;

public class EngineerLogic : UserControlledLogic {

}
