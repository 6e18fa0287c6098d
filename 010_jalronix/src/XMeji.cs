namespace jalronix
{
}
