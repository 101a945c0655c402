/*
 * Declares two empty marker attributes that carry no data.
 */
using System;

public class Mediator3D : Attribute
{}

public class MediatorUguiAttribute : Attribute
{ }
