#divano_aria
Larghezza 220 cm
Profondita 95 cm
Altezza 80 cm
#divano_nuvola
Larghezza 160 cm
