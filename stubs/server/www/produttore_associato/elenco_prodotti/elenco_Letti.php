#Letto Sereno
letti/letto_sereno
Letto matrimoniale
$letto_sereno.jpg
