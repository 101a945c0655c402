/// <summary>
/// The zeppelin's two route directions: to or from the airport.
/// </summary>
public enum ZeppelinRouteType
{
    ToAirport,
    FromAirport
}
