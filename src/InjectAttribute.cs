/*
 * Declares Inject, an attribute with no members that carries no data.
 */
using System;

public class InjectAttribute : Attribute { }
