/// <summary>
/// The house's rooms with breakable walls, in the order of gamecontrolleur.m_rooms, then the
/// corridor, which has none.
/// </summary>
public enum RoomType
{
    Cuisine,
    Salon,
    Chambre,
    Couloir
}
