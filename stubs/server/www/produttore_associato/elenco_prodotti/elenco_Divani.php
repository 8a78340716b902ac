#Divano Aria
divani/divano_aria
Divano a tre posti
Tessuto sfoderabile
$divano_aria.jpg
&colore 2
seduta
divani/texture_seduta_1.jpg
divani/texture_seduta_2.jpg
rgb 200, 30, 30
&colore 2
schienale
divani/texture_schienale_1.jpg
divani/texture_schienale_2.jpg
#Divano Nuvola
divani/divano_nuvola
Divano a due posti
$divano_nuvola.jpg
