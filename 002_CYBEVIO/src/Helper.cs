namespace CYBEVIO
{
}
