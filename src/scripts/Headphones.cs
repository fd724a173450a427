/// <summary>
/// Node variant adding one static counter shared by all instances.
/// </summary>
public class Headphones : Node {
    public static int earbudCount;
}
