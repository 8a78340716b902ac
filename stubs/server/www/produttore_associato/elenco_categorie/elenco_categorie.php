elenco categorie
Divani
$divani.jpg
Tavoli
$tavoli.jpg
Sedie
Letti
$letti.jpg
