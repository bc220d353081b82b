/*
 * The screen layout variants that advert icons are arranged for; remote configuration picks the one
 * in use (SET_MENU_VARIANT).
 */
public enum AdIconScreenVariant { VariantA, VariantB }
