/*
 * One district of the province/city/area wheels (Common/GetDistrict): its id and name; padding rows
 * of a wheel have both empty.
 */
public class District
{
    public string Id;
    public string Name;
}
