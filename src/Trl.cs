// Trl is Localization under its older name.
public class Trl : Localization {}
