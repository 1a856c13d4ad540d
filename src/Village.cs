// Деревня
public class Village : BuildingBase {
}
